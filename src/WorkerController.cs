using UnityEngine;

/// <summary>
/// Scene singleton for the workers; GameController keeps a reference to it.
/// </summary>
public class WorkerController : MonoBehaviour
{
    static WorkerController workerController = null;

    void Awake()
    {
        workerController = this;
    }

    public static WorkerController Instance()
    {
        return workerController;
    }
}
