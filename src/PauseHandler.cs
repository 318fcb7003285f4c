/*
 * Handles the pause-menu buttons. Resume restores time, the map and the controls. Home and restart
 * both restore time and raise the same OnRestartPressed event, differing only in that restart
 * first sets GameConstants.PlayLevel to true.
 */
using UnityEngine;

public class PauseHandler : MonoBehaviour 
{

    public delegate void RestartButtonPressed();
    public static event RestartButtonPressed OnRestartPressed;
    public delegate void ShowControls(GameObject dialogueReference);
    public static event ShowControls ShowGameControls;
    public GameObject jetmap;

    public void ResumeClicked()
    {
        Time.timeScale = 1;
        jetmap.SetActive(true);
        SoundManager.instance.PlayButtonClickSound();
        // The panel deactivates itself before raising ShowGameControls; the event is static, so it
        // still reaches its subscribers.
        gameObject.SetActive(false);
        
        if (ShowGameControls != null)
        {
            ShowGameControls(this.gameObject);
        }
    }

    public void HomeClicked()
    {
        Time.timeScale = 1;
        SoundManager.instance.PlayButtonClickSound();

        if (OnRestartPressed != null)
        {
            OnRestartPressed();
        }
    }

    public void RestartClicked()
    {
        GameConstants.PlayLevel = true;
        Time.timeScale = 1;
        SoundManager.instance.PlayButtonClickSound();

        if (OnRestartPressed != null)
        {
            OnRestartPressed();
        }
    }
}
