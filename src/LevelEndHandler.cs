using UnityEngine;

/// <summary>
/// Buttons of the level complete and level fail dialogues. Next goes back to level selection, where
/// the next level is now open; Restart plays the same level again.
/// </summary>
public class LevelEndHandler : MonoBehaviour
{
    public delegate void ButtonPressed();
    public static event ButtonPressed OnNextPressed;
    public static event ButtonPressed OnRestartPressed;

    public void NextClicked()
    {
        Time.timeScale = 1;
        SoundManager.instance.PlayButtonClickSound();
        GameConstants.TakeToSs = true;
        if (OnNextPressed != null)
        {
            OnNextPressed();
        }
    }

    public void RestartClicked()
    {
        Time.timeScale = 1;
        SoundManager.instance.PlayButtonClickSound();
        GameConstants.PlayLevel = true;
        if (OnRestartPressed != null)
        {
            OnRestartPressed();
        }
    }
}
