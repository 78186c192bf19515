/*
 * Makes the object pulse by swapping its x and y scale between 0.98 and 1.02 in two 0.1-second
 * tweens, and repeats that cycle until it is stopped. Awake can start the pulse directly. Ready
 * first grows the object from zero to full size over 0.5 seconds and then starts the pulse. Play
 * sets isPLaying so that a second call does nothing, and Loop calls itself again while isContinue
 * stays set. Close and Stop clear both flags, cancel any pending Play and the running tween, and
 * then hide the object.
 */
using UnityEngine;

public class MoMoMoMo : MonoBehaviour
{
    public bool isAwake;
    public bool WithRanDelay;
    /// <summary>
    /// Loop reads this only when the second half of a cycle finishes, so clearing it alone still
    /// lets the current cycle end.
    /// </summary>
    private bool isContinue = true;
    /// <summary>
    /// Guards Play so that two pulse chains cannot run on the same object at once.
    /// </summary>
    private bool isPLaying = false;
    private float _small = 0.98f;
    private float _big = 1.02f;
    private float _time = 0.1f;

    //LeanTween的id
    private int scaleId;

    public void Awake()
    {
        if (isAwake) {
            if (WithRanDelay) {
                // Play is invoked by name after a random delay of 0 to 0.5 seconds.
                Invoke("Play", Random.Range(0, 0.5f));
            } else {
                Play();
            }
        }
    }

    public void Setup()
    {
        // Collapsing the scale to zero gives Ready's grow tween a start point of nothing.
        transform.localScale = Vector3.zero;
    }

    public void Ready()
    {
        LeanTween.scale(gameObject, Vector3.one, 0.5f)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnComplete(() => {
                if (WithRanDelay) {
                    Invoke("Play", Random.Range(0, 0.5f));
                } else {
                    Play();
                }
            });
    }

    public void Close()
    {
        isPLaying = false;
        isContinue = false;
        // Without this, a delayed Play still queued from Awake or Ready would restart the pulse
        // after closing.
        CancelInvoke("Play");

        if (LeanTween.isTweening(scaleId)) {
            LeanTween.cancel(scaleId);
        }
        // Close shrinks the object over 0.5 seconds, whereas Stop snaps it to zero.
        LeanTween.scale(gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutCubic);
    }

    public void Play()
    {
        if (isPLaying)
            return;

        isPLaying = true;
        isContinue = true;
        Loop();
    }

    public void Loop()
    {
        // The first half goes from (1.02, 0.98) to (0.98, 1.02), which makes the object narrower
        // and taller, and the second half reverses it, so one cycle takes 0.2 s with z fixed at 1.
        scaleId = LeanTween.scale(gameObject, new Vector3(_small, _big, 1), _time).setFrom(new Vector3(_big, _small, 1))
            .setEase(LeanTweenType.easeInOutCubic)
            .setOnComplete(() => {

                scaleId = LeanTween.scale(gameObject, new Vector3(_big, _small, 1), _time).setFrom(new Vector3(_small, _big, 1))
                    .setEase(LeanTweenType.easeInOutCubic)
                    .setOnComplete(() => {
                        if (isContinue) {
                            Loop();
                        }
                    }).id;
            }).id;
    }

    public void Stop()
    {
        isPLaying = false;
        isContinue = false;
        CancelInvoke("Play");

        if (LeanTween.isTweening(scaleId)) {
            LeanTween.cancel(scaleId);
        }
        transform.localScale = Vector3.zero;
    }
}
