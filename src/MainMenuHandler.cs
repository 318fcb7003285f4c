/*
 * Runs the main menu. On start it may show the rate-us dialogue, and it starts the menu music and
 * a banner ad. The button handlers toggle the settings, about and level-selection panels along
 * with matching music changes, and Escape shows the exit ad.
 */
using UnityEngine;
using System.Collections;
using CyleLia;

public class MainMenuHandler : MonoBehaviour
{
    bool once = false;
    public GameObject aboutUsDialogue,settingsDialogue,levelSelection,rateUsDialogue, dummyEnvironment;

    void Start()
    {
        ShowRateUsDialogue();
        SoundManager.instance.SetMainMenuMusic(true);
        ConsoliGSSUtills.showBanner();
    }

    void Update()
    {
        // GetKey is true on every frame the key is held. The once flag, together with the
        // one-second reset in EnableExitAd, limits the exit ad to at most one call per second.
        if (Input.GetKey(KeyCode.Escape) && !once)
        {
            once = true;
            ConsoliGSSUtills.showExitAd();
            StartCoroutine("EnableExitAd");
        }
    }

    IEnumerator EnableExitAd()
    {
        yield return new WaitForSeconds(1f);
        once = false;
    }

    public void AboutUsClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        aboutUsDialogue.SetActive(true);
    }

    public void SettingsClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        settingsDialogue.SetActive(true);
    }

    public void BackFromSettings()
    {        
        SoundManager.instance.PlayButtonClickSound();
        settingsDialogue.SetActive(false);
    }

    public void PlayButtonClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        SoundManager.instance.SetMainMenuMusic(false);
        SoundManager.instance.SetSelectionScreenMusic(true);
        levelSelection.SetActive(true);
        dummyEnvironment.SetActive(false);
        // Deactivating this object stops its Update, including the Escape check, until
        // BackFromLeveSelection reactivates it.
        gameObject.SetActive(false);
    }

    public void BackFromLeveSelection()
    {
        SoundManager.instance.PlayButtonClickSound();
        SoundManager.instance.SetMainMenuMusic(true);
        SoundManager.instance.SetSelectionScreenMusic(false);
        levelSelection.SetActive(false);
        dummyEnvironment.SetActive(true);
        gameObject.SetActive(true);
    }

    private void ShowRateUsDialogue()
    {
        // RateIt counts Start calls beginning at 1 and is incremented after each check, so the
        // dialogue appears on the 3rd, 6th, 9th and later runs while RateUs is still 0. Example:
        // the first run reads 1 and stores 2; the third run reads 3, which is divisible by 3, so
        // the dialogue shows.
        if (PlayerPrefs.GetInt("RateUs", 0) == 0 && PlayerPrefs.GetInt("RateIt", 1) % 3 == 0)
        {
            rateUsDialogue.SetActive(true);

        }
        PlayerPrefs.SetInt("RateIt", PlayerPrefs.GetInt("RateIt", 1) + 1);        
    }

    public void MoreAppsButton()
    {
        SoundManager.instance.PlayButtonClickSound();
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }

    public void PrivacyPolicy()
    {
        SoundManager.instance.PlayButtonClickSound();
        Application.OpenURL("http://studio.example/privacy/");
    }


}
