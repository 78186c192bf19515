/*
 * Destroys its own GameObject once more than duration seconds have passed, by Time.time, since it
 * was last enabled.
 */
using UnityEngine;


public class DestroyEffect : MonoBehaviour
{
    private float startTime;
    public float duration = 0.2f;

    void OnEnable()
    {
        startTime = Time.time;
    }

    void OnDisable()
    {

    }

    void Update()
    {
        if (startTime + duration < Time.time)
        {
            if (gameObject)
            {
                Destroy(gameObject);
            }
        }
    }
}
