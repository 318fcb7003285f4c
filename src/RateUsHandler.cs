/*
 * Handles the rate-us panel buttons. Rate and Dislike both store RateUs as 1; Rate opens the store
 * link and Dislike sends a feedback email. Not Now only closes the panel.
 */
using UnityEngine;

public class RateUsHandler : MonoBehaviour
{
    public void RateUsClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        PlayerPrefs.SetInt("RateUs", 1);
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());

        this.gameObject.SetActive(false);
    }

    public void NotNowClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        // No preference is written here, so RateUs is left unchanged.
        this.gameObject.SetActive(false);
    }

    public void DislikeClicked()
    {
        PlayerPrefs.SetInt("RateUs", 1);
        SoundManager.instance.PlayButtonClickSound();
        ConsoliGSSUtills.sendFeedbackEmail();
       this.gameObject.SetActive(false);
    }
}
