using UnityEngine;

/// <summary>
/// Runs the tutorial once: its steps are the step objects, shown one at a time; the step reached
/// is kept in PlayerPrefs, so a finished tutorial never starts again and an unfinished one goes
/// on from its step.
/// </summary>
public class TutorialController : MonoBehaviour
{
    static TutorialController tutorialController = null;

    public const string PREFS_TUTORIAL_STEP = "TUTORIAL_STEP";

    [Header("UI")]
    public Transform tranTutorial = null;
    public GameObject[] stepObjects = null;

    [Header("State")]
    public int step = 0;
    public bool playing = false;

    void Awake()
    {
        tutorialController = this;
    }

    public static TutorialController Instance()
    {
        return tutorialController;
    }
    //---------------------------
    /// <summary>
    /// Starts the tutorial at its saved step; returns false when it is already done (or has no
    /// steps). The argument is passed without a stated meaning; it changes nothing.
    /// </summary>
    public bool StartTutorial(bool _flag)
    {
        step = PlayerPrefs.GetInt(PREFS_TUTORIAL_STEP, 0);

        if (stepObjects == null || step >= stepObjects.Length)
        {
            playing = false;
            return false;
        }

        playing = true;
        tranTutorial.gameObject.SetActive(true);
        ShowStep();
        return true;
    }

    /// <summary>
    /// Moves to the next step (the tutorial's button calls this); after the last step the
    /// tutorial closes and counts as done.
    /// </summary>
    public void NextStep()
    {
        if (playing == false) return;

        step++;
        PlayerPrefs.SetInt(PREFS_TUTORIAL_STEP, step);

        if (step >= stepObjects.Length)
        {
            playing = false;
            tranTutorial.gameObject.SetActive(false);
            return;
        }
        ShowStep();
    }
    //---------------------------
    void ShowStep()
    {
        for (int i = 0; i < stepObjects.Length; i++)
        {
            stepObjects[i].SetActive(i == step);
        }
    }
}
