/*
 * Runs the robot selection screen: arrows step through three robots, each showing its stat bars
 * and cost, and Select or Buy appears depending on stored ownership flags. Buying spends coins
 * from PlayerPrefs, an in-app purchase unlocks every robot, and a rewarded video adds coins while
 * the screen is enabled. On the first visit a guided tutorial walks the player through Buy, Yes
 * and OK without taking coins. Select stores the chosen robot and loads the GamePlay scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobotSelectionHandler : MonoBehaviour , IGSSInAppPurchases
{
    /// <summary>
    /// PurchaseSuccessful compares against this store product id to recognise the unlock-all
    /// purchase.
    /// </summary>
    string unlockAllLRobots = "com.vg.moto.bike.robot.transform.flying.pigeon.spy.games.unlock_all_robots";
    /// <summary>
    /// This indexes the detail arrays and robotSprites. The arrows keep it within 0 to 2, so each
    /// array needs at least three entries.
    /// </summary>
    int currentRobot;
    int totalCoins;
    public Image stamina;
    public Image health;
    public Image energy;
    public Image power;
    public Text cost;
    public float[] staminaDetails;
    public float[] healthDetails;
    public float[] energyDetails;
    public float[] powerDetails;
    public int[] costDetails;
    public Text totalCoinsText;
    public GameObject selectButton;
    public GameObject buyButton;
    public GameObject unloackAllButton;
    public GameObject rightArrow;
    public GameObject leftArrow;
    public GameObject backButton;
    public GameObject yesButton;
    public GameObject noButton;
    public GameObject okButton;
    public GameObject watchVideoButton;
    public GameObject[] robotSprites;
    public GameObject confirmationDialogue;
    public GameObject purchaseSuccessfulDialogue;
    public GameObject notEnoughCoinsDialogue;
    public GameObject purchaseCoinsDialogue;
    public GameObject levelSelection;
    public GameObject levelSelectionCam;


    public delegate void BackPressed();
    public static event BackPressed OnBackPressed;

    bool isShowingTutorial;
    public GameObject selectedImage;

    void OnEnable()
    {
        // The handler is subscribed on enable and removed on disable. Video rewards are therefore
        // credited only while this screen is active, and the handler is never attached twice.
        ConsoliAds.onRewardedVideoAdShownEvent += AddCoinsForWatchVideo;
        // Each time the screen opens it resets to the first robot and rebuilds the display in this
        // order.
        currentRobot = 0;
        HideAllRobots();
        SetTotalCoins();
        ShowDetailsofGun(currentRobot);
        SwitchButtons(currentRobot);
        HideUnlockAllButton();
        ManageArrowButtons();

        // The flag is written at once, so the tutorial shows only on the first enable ever, even
        // if it is left unfinished.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.RobotSelectionFirstTime, 0) == 0)
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.RobotSelectionFirstTime, 1);

            isShowingTutorial = true;
            // Buy, Yes and OK are not in SetButtonInteractAbles, so they stay clickable during the
            // tutorial. No, Back, the arrows, unlock-all and video are blocked.
            SetButtonInteractAbles(false);
            selectedImage.SetActive(false);
            selectButton.SetActive(false);
            selectedImage.SetActive(false);
            buyButton.SetActive(true);

            buyButton.GetComponent<Animation>().Play();
        }
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdShownEvent -= AddCoinsForWatchVideo;
    }

	// Use this for initialization
	void Start () {
	    
	}

    void SetButtonInteractAbles(bool val)
    {
        selectButton.GetComponent<Button>().interactable = val;
        backButton.GetComponent<Button>().interactable = val;
        unloackAllButton.GetComponent<Button>().interactable = val;
        rightArrow.GetComponent<Button>().interactable = val;
        leftArrow.GetComponent<Button>().interactable = val;
        noButton.GetComponent<Button>().interactable = val;
        watchVideoButton.GetComponent<Button>().interactable = val;
    }
	
	void ShowDetailsofGun(int index)
    {
        robotSprites[index].SetActive(true);
        stamina.fillAmount = staminaDetails[index];
        health.fillAmount = healthDetails[index];
        energy.fillAmount = energyDetails[index];
        power.fillAmount = powerDetails[index];
        // fillAmount is the 0 to 1 fraction of each bar, so the stat arrays hold values in that
        // range.
        cost.text = costDetails[index]+"";
    }

    public void SetTotalCoins()
    {
        totalCoins = PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0);
        totalCoinsText.text = totalCoins + "";
    }

    void SwitchButtons(int index)
    {
        // && binds tighter than ||, so robot 0 always counts as owned. Robot 1 counts when robot1
        // is 1, and robot 2 when robot2 is 1.
        if (index == 0 || index==1 && PlayerPrefs.GetInt(MyPlayerPrefs.robot1, 0) == 1 || index == 2 && PlayerPrefs.GetInt(MyPlayerPrefs.robot2, 0) == 1)
        {
            selectButton.SetActive(true);
            selectedImage.SetActive(true);
            buyButton.SetActive(false);
        }
        else
        {
            selectButton.SetActive(false);
            selectedImage.SetActive(false);
            buyButton.SetActive(true);
        }
    }

    public void SelectClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        SoundManager.instance.SetSelectionScreenMusic(false);
        GameConstants.currentRobot =currentRobot;
        GameConstants.PlayLevel = true;

        // GameConstants members are accessed through the type, so the chosen robot and PlayLevel
        // stay set across the scene load.
        Application.LoadLevel("GamePlay");
    }

    public void BackClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        GameConstants.isWatchVideoLevel = false;
        GameConstants.PlayLevel = false;
        levelSelection.SetActive(true);
        this.gameObject.SetActive(false);

    }


    void HideUnlockAllButton()
    {
        // Unlock-all is hidden only when both robot1 and robot2 are owned, and nothing here shows
        // it again.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.robot1, 0) == 1 && PlayerPrefs.GetInt(MyPlayerPrefs.robot2, 0) == 1)
        {
            unloackAllButton.SetActive(false);
        }
    }

    public void unlockAllButtonClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        string id = unlockAllLRobots;
        Debug.Log("Going to Purchase " + id);
        // The purchase result comes back through PurchaseSuccessful or PurchaseFailed on this
        // object.
        GSSInAppPurchases.PurchaseItem(id, this);
    }

    #region IGSSInAppPurchases implementation
    public void PurchaseSuccessful(string id)
    {
        if (id.Equals(unlockAllLRobots))
        {
            // All three ownership keys are set, then the unlock-all and Select/Buy buttons are
            // refreshed for the robot on show.
            PlayerPrefs.SetInt(MyPlayerPrefs.robot1,1);
            PlayerPrefs.SetInt(MyPlayerPrefs.robot2, 1);
            PlayerPrefs.SetInt(MyPlayerPrefs.robot3, 1);
            HideUnlockAllButton();
            SwitchButtons(currentRobot);

            ConsoliGSSUtills.log(ConsoliAds.Instance.productName + " => Store => Unlock All Levels Purchased");
        }
    }

    public void PurchaseFailed(string id)
    {
        
    }

    #endregion
    public void watchVideoToGetCoins()
    {
        SoundManager.instance.PlayButtonClickSound();
        // This sets a shared flag before requesting the video. Coins are added in
        // AddCoinsForWatchVideo when the shown event fires.
        GameConstants.addCoins = true;
        ConsoliGSSUtills.showRewardedVideo();
    }

    public void AddCoinsForWatchVideo()
    {
        Debug.Log("Adding Coins");
        int prevCoins = PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0);
        // Each completed video adds a fixed 100, so 250 stored coins become 350.
        prevCoins += 100;
        PlayerPrefs.SetInt(MyPlayerPrefs.coins, prevCoins);
        SetTotalCoins();
    }

    void ManageArrowButtons()
    {
        rightArrow.SetActive(false);
        leftArrow.SetActive(false);

        // The right arrow appears for robots 0 and 1 and the left arrow for 1 and 2, so
        // ArrowClicked never steps outside 0 to 2.
        if(currentRobot==0||currentRobot==1)
        {
            rightArrow.SetActive(true);
        }

        if (currentRobot == 1 || currentRobot == 2)
        {
            leftArrow.SetActive(true);
        }
    }

    public void ArrowClicked(bool isLeft)
    {
        SoundManager.instance.PlayButtonClickSound();

        if (isLeft)
        {
            currentRobot--;
        }
        else
        {
            currentRobot++;
        }

        // Every sprite is hidden before ShowDetailsofGun shows one, so only the current robot is
        // visible.
        HideAllRobots();
        ShowDetailsofGun(currentRobot);
        SwitchButtons(currentRobot);
        ManageArrowButtons();
    }

    void HideAllRobots()
    {
        for (int i = 0; i < robotSprites.Length; i++)
        {
            robotSprites[i].SetActive(false);
        }
    }

    public void BuyClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        confirmationDialogue.SetActive(true);

        // In the tutorial the pulse moves from Buy to Yes, and Buy is reset to a 0.8 scale.
        if (isShowingTutorial)
        {
            buyButton.GetComponent<Animation>().Stop();
            buyButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            yesButton.GetComponent<Animation>().Play();
        }
    }

    public void YesClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        confirmationDialogue.SetActive(false);

        // The tutorial purchase takes no coins and sets no ownership flag. It only shows the
        // success dialog and moves the pulse to OK.
        if(isShowingTutorial)
        {
            SetTotalCoins();
            SwitchButtons(currentRobot);
            HideUnlockAllButton();
            purchaseSuccessfulDialogue.SetActive(true);
            yesButton.GetComponent<Animation>().Stop();
            yesButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            okButton.GetComponent<Animation>().Play();

        }
        else if (PlayerPrefs.GetInt(MyPlayerPrefs.coins,0) >= costDetails[currentRobot])
        {
            if (currentRobot == 1)
            {
                PlayerPrefs.SetInt(MyPlayerPrefs.robot1, 1);
            }
            else if (currentRobot == 2)
            {
                PlayerPrefs.SetInt(MyPlayerPrefs.robot2, 1);
            }
            else if (currentRobot == 3)
            {
                PlayerPrefs.SetInt(MyPlayerPrefs.robot3, 1);
            }

            // With 500 coins and a cost of 300, 200 is written back. Fewer coins than the cost
            // lead to the not-enough-coins dialog instead.
            PlayerPrefs.SetInt(MyPlayerPrefs.coins, PlayerPrefs.GetInt(MyPlayerPrefs.coins) - costDetails[currentRobot]);
            SetTotalCoins();
            SwitchButtons(currentRobot);
            HideUnlockAllButton();
            purchaseSuccessfulDialogue.SetActive(true);

        }
        else
        {
            notEnoughCoinsDialogue.SetActive(true);
        }
    }

    public void NoClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        confirmationDialogue.SetActive(false);
    }

    public void OkButtonClicked(bool isNotEnoughCoinsDialogue)
    {
        SoundManager.instance.PlayButtonClickSound();

        // The bool picks which of the two dialogs this OK belongs to.
        if (isNotEnoughCoinsDialogue)
            notEnoughCoinsDialogue.SetActive(false);
        else
            purchaseSuccessfulDialogue.SetActive(false);

        // Ending the tutorial re-enables the blocked buttons and rebuilds the whole screen the
        // same way OnEnable does.
        if (isShowingTutorial)
        {
            SetButtonInteractAbles(true);
            isShowingTutorial = false;
            okButton.GetComponent<Animation>().Stop();
            okButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            HideAllRobots();
            SetTotalCoins();
            ShowDetailsofGun(currentRobot);
            SwitchButtons(currentRobot);
            HideUnlockAllButton();
            ManageArrowButtons();
        }
    }

    public void PurchaseCoinsDialogue()
    {
        SoundManager.instance.PlayButtonClickSound();
        purchaseCoinsDialogue.SetActive(true);
    }
}
