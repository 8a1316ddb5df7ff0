using UnityEngine;

/// <summary>
/// Lives on the object named "Gameplay_Script". Opens the level-complete and level-fail dialogs
/// and switches drift mode on and off.
/// </summary>
public class Gameplay_Script_Handler : MonoBehaviour
{
    public GameObject levelComplete_Dailoug;
    public GameObject levelFail_Dailoug;

    bool isDriftMode;
    RCC_Settings.BehaviorType behaviorBeforeDrift;

    public void level_complete_dailoug()
    {
        levelComplete_Dailoug.SetActive(true);
    }

    public void level_fail_dailoug()
    {
        levelFail_Dailoug.SetActive(true);
    }

    // The first call switches to drift; the next one gives back the behaviour it had before.
    public void EnableOrDisaableDriftMode()
    {
        if (isDriftMode)
        {
            RCC_Settings.Instance.behaviorType = behaviorBeforeDrift;
        }
        else
        {
            behaviorBeforeDrift = RCC_Settings.Instance.behaviorType;
            RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Drift;
        }

        isDriftMode = !isDriftMode;
    }
}
