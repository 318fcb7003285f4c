/*
 * Drives the level-selection screen. It shows lock overlays on cards above the unlocked count
 * stored in PlayerPrefs, starts the chosen level, and handles rewarded-video and in-app-purchase
 * unlocks. A card click stores the level in GameConstants.currentLevel and then either loads the
 * GamePlay scene directly or opens the robot-selection panel. The rewarded-video path is split in
 * two: watchVideoToPlay remembers the level and shows the ad, and startWatchVideoLevel continues
 * once ConsoliAds reports that the video was shown.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour, IGSSInAppPurchases
{
    public Transform levelCards;
    /// <summary>
    /// Set on every card click and by watchVideoToPlay, and read later by the ad callback.
    /// </summary>
    int levelNo;

    public GameObject levelSelectionCam, realLoading, simpleLevels, robotSelection, unlockAllButton,dummyEnv;
    /// <summary>
    /// Static, so a purchase made in this session hides the unlock-all button for any instance
    /// created later, whatever PlayerPrefs holds.
    /// </summary>
    static bool purchased = false;

    private string unlockAllLevels = "com.example.robotgame.unlock_all_levels";

    private void OnEnable()
    {
        // Subscribed only while enabled, so a finished rewarded video does not start a level while
        // this screen is hidden. OnDisable removes the handler so that re-enabling does not add it
        // twice.
        ConsoliAds.onRewardedVideoAdShownEvent += startWatchVideoLevel;
    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdShownEvent -= startWatchVideoLevel;
    }

    private void Awake()
    {
        // The button hides only when the stored count equals TotalLevels exactly.
        if (purchased || PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == GameConstants.TotalLevels)
        {
            unlockAllButton.SetActive(false);
        }
        unlockLevels();
    }

    /// <summary>
    /// Card i counts as open when i is at most the stored LevelsUnlocked value, which defaults to
    /// 0, so card 0 is always open. Open cards get their first two children hidden, and locked
    /// cards get them shown. Example: LevelsUnlocked = 3 opens cards 0 to 3 and locks 4 onward.
    /// </summary>
    void unlockLevels()
    {
        for (int i = 0; i < levelCards.childCount; i++)
        {
            if (i <= PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0))
            {
                levelCards.GetChild(i).GetChild(0).gameObject.SetActive(false);
                levelCards.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                levelCards.GetChild(i).GetChild(0).gameObject.SetActive(true);
                levelCards.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    public void backButtonPressed()
    {
        SoundManager.instance.PlayButtonClickSound();
        Application.LoadLevel("GamePlay");
        StartCoroutine(BackWait());
    }

    public IEnumerator BackWait()
    {
        yield return new WaitForSeconds(.5f);
        gameObject.SetActive(false);
    }

    public void watchVideoToPlay(int value)
    {
        SoundManager.instance.PlayButtonClickSound();
        levelNo = value;
        ConsoliGSSUtills.showRewardedVideo();
    }

    public void startWatchVideoLevel()
    {
        GameConstants.isWatchVideoLevel = true;
        GameConstants.currentLevel = levelNo;
        robotSelection.SetActive(true);
        gameObject.SetActive(false);
    }

    public void unloackAllButtonClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        string productID = unlockAllLevels;
        Debug.Log("Going to Purchase " + productID);
        GSSInAppPurchases.PurchaseItem(productID, this);
    }

    /// <summary>
    /// Only the unlock-all product is handled. The stored count becomes TotalLevels, which also
    /// satisfies the Awake check on later launches, and the cards are refreshed at once.
    /// </summary>
    public void PurchaseSuccessful(string id)
    {
        if (id.Equals(unlockAllLevels))
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, GameConstants.TotalLevels);
            unlockAllButton.SetActive(false);
            purchased = true;
            unlockLevels();
            ConsoliGSSUtills.log(ConsoliAds.Instance.productName + " => Store => Unlock All Levels Purchased");
            Debug.Log("Unlock All Levels Purchased");
        }
    }

    public void PurchaseFailed(string id)
    {
    }

    public void LockClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
    }

    public void LevelCardClicked(int levelNumber)
    {
        levelNo = levelNumber;
        ConsoliGSSUtills.showAd(5);        
        SoundManager.instance.PlayButtonClickSound();
        // A card is playable if its number is at most the stored count or above TotalLevels.
        // Levels 2, 4 and 6 skip robot selection and load GamePlay directly with
        // GameConstants.PlayLevel set, while the others open robotSelection. A locked card
        // triggers only the showAd calls, which run both before and after this check.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) >= levelNo || levelNumber > GameConstants.TotalLevels)      // all extra levels are open now
        {            
            if (levelNumber == 2 || levelNumber == 4 || levelNumber == 6)
            {
                GameConstants.isWatchVideoLevel = false;
                GameConstants.currentLevel = levelNo;
                gameObject.SetActive(false);
                SoundManager.instance.PlayButtonClickSound();
                SoundManager.instance.SetSelectionScreenMusic(false);
                GameConstants.PlayLevel = true;
                Application.LoadLevel("GamePlay");
            }
            else
            {
                GameConstants.isWatchVideoLevel = false;
                GameConstants.currentLevel = levelNo;
                robotSelection.SetActive(true);
                gameObject.SetActive(false);
            }
        }
        ConsoliGSSUtills.showAd(5);
    }

    public void ContractsButtonUp()
    {
        SoundManager.instance.PlayButtonClickSound();
        ConsoliGSSUtills.log(ConsoliAds.Instance.productName + " => Contracts button pressed.");
        simpleLevels.SetActive(false);
    }

    public void ContractsButtonDown()
    {

    }

    public void BackToSimpleLevelsPressed()
    {
        SoundManager.instance.PlayButtonClickSound();
        simpleLevels.SetActive(true);
    }
}
