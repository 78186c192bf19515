/*
 * Deactivates its own GameObject once duration seconds have passed since it was last enabled, so
 * each re-enable restarts the countdown.
 */
using UnityEngine;

public class ActiveEffect : MonoBehaviour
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
                gameObject.SetActive(false);
            }
        }
    }
}
