/*
 * Sets up the scene on load according to flags in GameConstants. Awake picks exactly one of three
 * screens: level selection, a gameplay level, or the main menu. Each path clears the flags that
 * chose it, so a later load with no flags set falls back to the main menu. Gameplay setup branches
 * on GameConstants.currentLevel to enable the bike, a plain character, or the robot. Coroutines
 * delay the controls or the bike by several seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject mainMenu, mainCam, robotControls, jetControls, convertToJetButton;
    public GameObject[] ssDetails;
    public GameObject levelHandler, gpManager, gpUiManager, Environment, character, npcManager, bike, bikecam;
    public GameObject robot;
    public GameObject dailyAwardDialogue;
    private bool bannerNotVisible = false;

    void Awake()
    {
        // TakeToSs wins over the other flags. A takeToMm set alongside PlayLevel still leads to
        // the main menu.
        if (GameConstants.TakeToSs)
        {
            SetLevelSelection();
        }
        else
        {
            if (GameConstants.PlayLevel && !GameConstants.takeToMm)
            {
                SetGame();
            }
            else
            {
                SetMm();
            }
        }
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }

    private void SetLevelSelection()
    {
        ConsoliGSSUtills.log(ConsoliAds.Instance.productName + " Back To Level Selection Screen.");
        GameConstants.PlayLevel = false;
        SoundManager.instance.SetSelectionScreenMusic(true);
        GameConstants.TakeToSs = false;
        ConsoliGSSUtills.showBanner();
        GameConstants.takeToMm = false;

        // Every entry in ssDetails is switched on. An empty array leaves only the music and banner
        // changes.
        for (int i = 0; i < ssDetails.Length; i++)
        {
            ssDetails[i].SetActive(true);
        }
    }

    private void SetGame()
    {
        HideBanner();
        GameConstants.PlayLevel = false;
        Environment.SetActive(true);
        levelHandler.SetActive(true);

        // Levels 11, 12 and 13 use the bike setup. Levels 2, 4, 6 and 9 enable only the character,
        // with the main camera off. Any other level gets the robot and its delayed controls.
        if (GameConstants.currentLevel == 12 || GameConstants.currentLevel == 13 || GameConstants.currentLevel == 11)
        {
            gpUiManager.SetActive(true);
            gpManager.SetActive(true);
            StartCoroutine(BikeActive());
        }

        else
        {
            if (GameConstants.currentLevel != 4 && GameConstants.currentLevel != 2 && GameConstants.currentLevel != 6 && GameConstants.currentLevel != 9)
            {
                mainCam.SetActive(true);
                npcManager.SetActive(true);
                gpUiManager.SetActive(true);
                gpManager.SetActive(true);
                robot.SetActive(true);
                StartCoroutine(CutsceneControls());
            }

            else
            {
                mainCam.SetActive(false);
                gpUiManager.SetActive(true);
                gpManager.SetActive(true);
                if (GameConstants.currentLevel == 9)
                {
                    // On level 9 the character's fourth child is also enabled, so the character
                    // needs at least four children there.
                    character.transform.GetChild(3).gameObject.SetActive(true);
                }
                character.transform.GetChild(0).gameObject.SetActive(true);
            }
        }

    }

    private void SetMm()
    {
        // gameJustStarted is false only on the first main menu of a run. That first visit shows no
        // interstitial ad, and every later return to the menu does.
        if (GameConstants.gameJustStarted)
        {
            ShowBackToHomeAd();
        }
        else
        {
            GameConstants.gameJustStarted = true;
        }
        GameConstants.takeToMm = false;
        mainMenu.SetActive(true);
    }
    IEnumerator onesecondtake()
    {
        yield return new WaitForSeconds(2f);
        character.transform.GetChild(3).gameObject.SetActive(true);
    }
    IEnumerator ShowBanner()
    {
        yield return new WaitForSeconds(5);
    }

    private void HideBanner()
    {
        bannerNotVisible = true;
    }

    private void ShowBackToHomeAd()
    {
        ConsoliGSSUtills.showAd(ConsoliGSSUtills.AdType.Inter);
    }

    IEnumerator CutsceneControls()
    {
        // Robot controls and the jet-convert button appear twelve seconds after setup, with jet
        // controls off.
        yield return new WaitForSeconds(12);
        convertToJetButton.SetActive(true);
        robotControls.SetActive(true);
        jetControls.SetActive(false);
    }

    IEnumerator BikeActive()
    {
        character.transform.GetChild(1).gameObject.SetActive(true);
        // Only levels 11 to 13 reach this coroutine, so this branch applies to level 11 alone and
        // shows the bike at once.
        if (GameConstants.currentLevel == 8 || GameConstants.currentLevel == 9 || GameConstants.currentLevel == 10 || GameConstants.currentLevel == 11)
        {
            bike.SetActive(true);
            bikecam.SetActive(true);
            bikecam.GetComponent<BikeCamera>().target = bike.transform;
        }

        else
        {
            // For levels 12 and 13 this test holds, so the bike and its camera appear after an
            // eleven-second wait.
            if (GameConstants.currentLevel != 6 || GameConstants.currentLevel != 2)
            {
                yield return new WaitForSeconds(11);
                bike.SetActive(true);
                bikecam.SetActive(true);
                bikecam.GetComponent<BikeCamera>().target = bike.transform;
            }

            else {
                bike.SetActive(true);
                bikecam.SetActive(true);
                bikecam.GetComponent<BikeCamera>().target = bike.transform;
                gpManager.GetComponent<GamePlayManager>().FlyingBikeActive();
            } 
        }
    }

}
