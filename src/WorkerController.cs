using UnityEngine;

/// <summary>
/// Scene singleton for the workers; GameController keeps a reference to it.
/// </summary>
public class WorkerController : MonoBehaviour
{
    static WorkerController x = null;

    void Awake()
    {
        x = this;
    }

    public static WorkerController Instance()
    {
        return x;
    }
}
