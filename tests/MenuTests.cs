/*
 * Drives the menu side of the game through its handlers and checks what each screen shows, plays,
 * saves and logs: main menu, settings, rate-us, level selection, robot shop, coin store, daily
 * reward and loading. The helpers build on one another: Menu loads the scene, Levels presses Play
 * on that menu, and Shop sets two prefs and then opens level 0's card, so each helper starts from
 * the screen before it. State is shared through PlayerPrefs, static GameConstants fields, the
 * purchase paid flag, the SoundManager instance and the logged output that Count scans. Prefs are
 * always set before the screen that reads them is loaded.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Every sound check reads this single instance, so volumes and playing clips carry across
    /// screens within one test.
    /// </summary>
    static SoundManager Sound => SoundManager.instance;

    /// <summary>
    /// Splitting on the line yields one more piece than there are matches, so "Ad X Ad" split on
    /// "Ad" gives 3 pieces and a count of 2; output with no match gives 1 piece and 0.
    /// </summary>
    int Count(string line) => output.ToString().Split(line).Length - 1;

    MainMenuHandler Menu(float seconds = 0.1f)
    {
        // The seconds are how long the scene runs after loading, so the handler has finished
        // starting before it is returned.
        Load(seconds);
        return Find<MainMenuHandler>();
    }

    /// <summary>The main menu's Play, then level selection.</summary>
    LevelSelectionScript Levels()
    {
        Menu().PlayButtonClicked();
        return Find<LevelSelectionScript>();
    }

    /// <summary>Level 0's card in level selection opens the robot shop (its tutorial already seen).</summary>
    RobotSelectionHandler Shop(int coins)
    {
        // With this pref set the shop skips its tutorial; the tutorial test below leaves it unset
        // to get the locked-button flow.
        PlayerPrefs.SetInt(MyPlayerPrefs.RobotSelectionFirstTime, 1);
        // Coins must be in place before the card is clicked, because the shop's buy outcome and
        // coin text come from this pref.
        PlayerPrefs.SetInt(MyPlayerPrefs.coins, coins);
        Levels().LevelCardClicked(0);
        return Find<RobotSelectionHandler>();
    }

    /// <summary>
    /// A card's first child being active marks it locked; with 3 levels unlocked, card 3 is open
    /// and card 4 is locked.
    /// </summary>
    static bool Locked(LevelSelectionScript s, int card) => s.levelCards.GetChild(card).GetChild(0).gameObject.activeSelf;

    [Fact]
    public void OpeningScreenShowsAdOnlyOnReturn()
    {
        // The first load of the run is the opening, which shows no interstitial; the second load
        // counts as a return and shows exactly one.
        Load(0.1f);
        Assert.Equal(0, Count("Ad shown: Inter"));
        Load(0.1f);
        Assert.Equal(1, Count("Ad shown: Inter"));
    }

    [Fact]
    public void PlayLevelOpensBikeJetOrRobotByLevel()
    {
        // Level 12 is reached past its objective and run on for 11.1 s, and the bike camera's
        // target must be the bike's own transform.
        PastObjective(12);
        Host.Run(11.1f);
        var game = Find<GameManager>();
        Assert.True(Active(game.bike) && Active(game.bikecam));
        Assert.Same(game.bike.transform, game.bikecam.GetComponent<BikeCamera>().target);
        Assert.False(Active(game.robot));
        Play(11, 0.1f);
        Assert.True(Active(Find<GameManager>().bike));

        // Level 9 uses the character with its children 0 and 3 shown and no robot, while level 2
        // shows only child 0 plus the gameplay manager.
        Play(9, 0.1f);
        game = Find<GameManager>();
        Assert.True(Active(game.character.transform.GetChild(0).gameObject) && Active(game.character.transform.GetChild(3).gameObject));
        Assert.False(Active(game.robot));

        Play(2, 0.1f);
        game = Find<GameManager>();
        Assert.True(Active(game.character.transform.GetChild(0).gameObject) && Active(game.gpManager));
        Assert.False(Active(game.character.transform.GetChild(3).gameObject) || Active(game.robot));
    }

    [Fact]
    public void MainMenuButtonsOpenTheirScreensAndAddresses()
    {
        var menu = Menu();
        // Menu music (mm) and level-selection music (ss) replace each other, so exactly one of
        // them plays on either screen.
        Assert.True(Sound.mm.isPlaying);
        menu.PlayButtonClicked();
        Assert.True(Active(menu.levelSelection) && Sound.ss.isPlaying);
        Assert.False(Active(menu.gameObject) || Sound.mm.isPlaying);
        menu.BackFromLeveSelection();
        Assert.True(Active(menu.gameObject) && Sound.mm.isPlaying);
        Assert.False(Active(menu.levelSelection) || Sound.ss.isPlaying);

        menu.SettingsClicked();
        Assert.True(Active(menu.settingsDialogue));
        menu.BackFromSettings();
        Assert.False(Active(menu.settingsDialogue));
        menu.AboutUsClicked();
        Assert.True(Active(menu.aboutUsDialogue));
        // Both link buttons are checked only through the open-URL lines they write to the output.
        menu.MoreAppsButton();
        menu.PrivacyPolicy();
        Assert.Contains("OpenURL http://studio.example/more-apps/", output.ToString());
        Assert.Contains("OpenURL http://studio.example/privacy/", output.ToString());
    }

    [Fact]
    public void MainMenuRateUsEveryThirdVisitUntilRatedExitAdOncePerSecondAndIntro()
    {
        // Rate-us shows on every third visit: visit 3 is dismissed with Not Now and comes back at
        // visit 6, where rating it stops it for good, so visit 9 shows nothing.
        for (int visit = 1; visit <= 9; visit++)
        {
            var menu = Menu();
            Assert.Equal(visit % 3 == 0 && visit < 7, Active(menu.rateUsDialogue));
            if (visit == 3) Find<RateUsHandler>().NotNowClicked();
            if (visit == 6) Find<RateUsHandler>().RateUsClicked();
            Assert.False(Active(menu.rateUsDialogue));
        }
        Assert.Contains("OpenURL http://studio.example/rate/", output.ToString());

        // With Escape held, one exit ad is shown within 0.9 s and a second by 1.2 s, one per
        // second.
        Host.Press(KeyCode.Escape, true);
        Host.Run(0.9f);
        Assert.Equal(1, Count("Ad shown: exit"));
        Host.Run(0.3f);
        Assert.Equal(2, Count("Ad shown: exit"));

        // The intro sequence: the fade is up at once, the flying car appears by 0.2 s, its camera
        // only by 0.4 s while the fade is still on, and the fade is gone by 1.4 s.
        Load();
        var live = Find<MainMenuLive>();
        Assert.True(Active(live.fadein));
        Host.Run(0.2f);
        Assert.True(Active(live.flyingcar));
        Assert.False(Active(live.flyingcarcam));
        Host.Run(0.2f);
        Assert.True(Active(live.flyingcarcam) && Active(live.fadein));
        Host.Run(1f);
        Assert.False(Active(live.fadein));
    }

    [Fact]
    public void SettingsStartAtSavedVolumesSaveChangesRateAndRemoveAds()
    {
        // The sliders must start from these saved values, not from the defaults checked in the
        // sound test.
        PlayerPrefs.SetFloat(MyPlayerPrefs.musicValue, 0.3f);
        PlayerPrefs.SetFloat(MyPlayerPrefs.fxValue, 0.2f);
        var menu = Menu();
        menu.SettingsClicked();
        Host.Run(0.1f);
        var s = Find<settings>();
        Assert.Equal(0.3f, s.musicSlider.value);
        Assert.Equal(0.2f, s.soundSlider.value);
        s.musicSlider.value = 0.9f;
        // Setting a slider's value does not apply it by itself; the changed handler has to be
        // called, and it both sets the music volume and saves the pref.
        s.MusicSliderValueChanged();
        s.soundSlider.value = 0.1f;
        s.SoundSliderValueChanged();
        Assert.Equal(0.9f, Sound.mm.volume);
        Assert.Equal(0.9f, PlayerPrefs.GetFloat(MyPlayerPrefs.musicValue));
        Assert.Equal(0.1f, PlayerPrefs.GetFloat(MyPlayerPrefs.fxValue));

        s.RateUsClicked();
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
        Assert.Contains("OpenURL http://studio.example/rate/", output.ToString());

        // Remove Ads does nothing while unpaid; only once the paid flag is set does it hide its
        // button.
        s.RemoveAdsButtonClicked();
        Assert.True(Active(s.removeAdsButton));
        GSSInAppPurchases.paid = true;
        s.RemoveAdsButtonClicked();
        Assert.False(Active(s.removeAdsButton));

        // Back reloads the scene; the ad count taken here shows that reopening settings afterwards
        // adds no ad, while the hidden button and the saved music value survive the reload.
        s.BackButtonClicked();
        Host.Run(0.1f);
        int ads = Count("Ad shown");
        Find<MainMenuHandler>().SettingsClicked();
        Host.Run(0.1f);
        Assert.False(Active(Find<settings>().removeAdsButton));
        Assert.Equal(0.9f, Sound.musicValue);
        Assert.Equal(ads, Count("Ad shown"));
    }

    [Fact]
    public void RateUsDislikeSendsFeedbackAndStopsAsking()
    {
        // Two visits first so that the third, which shows rate-us, is the one whose dialogue gets
        // disliked.
        Menu();
        Menu();
        var dialogue = Menu().rateUsDialogue;
        dialogue.GetComponent<RateUsHandler>().DislikeClicked();
        Assert.False(Active(dialogue));
        // Disliking counts as answered, since it stores RateUs as 1 just as rating does, but it
        // sends a feedback email and opens no link.
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
        Assert.Contains("Feedback email", output.ToString());
        Assert.DoesNotContain("OpenURL", output.ToString());
    }

    [Fact]
    public void LevelSelectionLocksCardsOpensShopOrLevelAndBack()
    {
        // With 3 levels unlocked, card 5 is locked and clicking it changes nothing, while card 3
        // opens the robot shop and sets the current level.
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 3);
        var ls = Levels();
        var shop = ls.robotSelection;
        Assert.False(Locked(ls, 3));
        Assert.True(Locked(ls, 4));

        ls.LevelCardClicked(5);
        Assert.True(Active(ls.gameObject));
        Assert.False(Active(shop));

        ls.LevelCardClicked(3);
        Assert.True(Active(shop));
        Assert.False(Active(ls.gameObject));
        Assert.Equal(3, GameConstants.currentLevel);
        shop.GetComponent<RobotSelectionHandler>().BackClicked();
        Assert.True(Active(ls.gameObject));

        // A card index past TotalLevels still opens the shop.
        ls.LevelCardClicked(GameConstants.TotalLevels + 1);
        Assert.True(Active(shop));
        shop.GetComponent<RobotSelectionHandler>().BackClicked();

        // Watching a video opens level 10 through the shop even though only 3 levels are unlocked,
        // and marks the level as a watched-video level.
        ls.watchVideoToPlay(10);
        Assert.True(Active(shop) && GameConstants.isWatchVideoLevel);
        Assert.Equal(10, GameConstants.currentLevel);
        shop.GetComponent<RobotSelectionHandler>().BackClicked();

        // Contracts hides the simple-level list and Back to simple levels brings it back.
        ls.ContractsButtonUp();
        Assert.False(Active(ls.simpleLevels));
        ls.BackToSimpleLevelsPressed();
        Assert.True(Active(ls.simpleLevels));

        // Unlike cards 0 and 3, card 2 starts gameplay directly without the shop.
        ls.LevelCardClicked(2);
        Host.Run(0.1f);
        Assert.True(Active(Gp.gameObject));
        Assert.Equal(2, GameConstants.currentLevel);

        // A fresh level selection's Back returns to the main menu after the scene runs on.
        Levels().backButtonPressed();
        Host.Run(0.1f);
        Assert.True(Active(Find<MainMenuHandler>().gameObject));
    }

    [Fact]
    public void LevelSelectionUnlockAllOnlyWhenPaid()
    {
        // With every level already unlocked, the unlock-all button is never shown.
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, GameConstants.TotalLevels);
        Assert.False(Active(Levels().unlockAllButton));

        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 0);
        var ls = Levels();
        // Unpaid, unlock-all leaves its button up and card 1 locked; once paid it hides the button
        // and opens the last card, and a reload keeps both.
        ls.unloackAllButtonClicked();
        Assert.True(Active(ls.unlockAllButton) && Locked(ls, 1));
        GSSInAppPurchases.paid = true;
        ls.unloackAllButtonClicked();
        Assert.False(Active(ls.unlockAllButton) || Locked(ls, GameConstants.TotalLevels));

        ls = Levels();
        Assert.False(Active(ls.unlockAllButton) || Locked(ls, GameConstants.TotalLevels));
    }

    [Fact]
    public void RobotShopBrowsesBuysAndSelectsTheSkin()
    {
        // With 600 coins, robot 0 is owned, so Select shows and Buy does not; the left arrow is
        // hidden at the first robot.
        var shop = Shop(600);
        Assert.True(Active(shop.robotSprites[0]) && Active(shop.selectButton) && Active(shop.rightArrow));
        Assert.False(Active(shop.leftArrow) || Active(shop.buyButton));

        // ArrowClicked(false) moves forward to robot 1, which costs 500 and shows its four stat
        // bars.
        shop.ArrowClicked(false);
        Assert.True(Active(shop.robotSprites[1]) && Active(shop.buyButton) && Active(shop.leftArrow) && Active(shop.rightArrow));
        Assert.False(Active(shop.robotSprites[0]) || Active(shop.selectButton));
        Assert.Equal(new[] { 0.6f, 0.7f, 0.6f, 0.7f }, new[] { shop.stamina.fillAmount, shop.health.fillAmount, shop.energy.fillAmount, shop.power.fillAmount });
        Assert.Equal("500", shop.cost.text);

        shop.BuyClicked();
        Assert.True(Active(shop.confirmationDialogue));
        // Confirming spends 500 of 600 coins, leaving 100, and robot 1 becomes selectable.
        shop.YesClicked();
        Assert.True(Active(shop.purchaseSuccessfulDialogue) && Active(shop.selectButton));
        Assert.Equal("100", shop.totalCoinsText.text);
        shop.OkButtonClicked(false);
        Assert.False(Active(shop.purchaseSuccessfulDialogue));

        // Robot 2 is the last, so there is no right arrow; with only 100 coins the purchase fails
        // and the coin pref stays at 100.
        shop.ArrowClicked(false);
        Assert.False(Active(shop.rightArrow));
        shop.BuyClicked();
        shop.YesClicked();
        Assert.True(Active(shop.notEnoughCoinsDialogue));
        Assert.Equal(100, PlayerPrefs.GetInt(MyPlayerPrefs.coins));
        shop.OkButtonClicked(true);
        Assert.False(Active(shop.notEnoughCoinsDialogue));

        // Moving back and selecting robot 1 puts its skins on the gameplay robot body and bike
        // material once the level runs.
        shop.ArrowClicked(true);
        shop.SelectClicked();
        Host.Run(0.1f);
        Assert.Equal("Robot1", Gp.robotBody.mainTexture.name);
        Assert.Equal("Bike1", Gp.bikeMat.mainTexture.name);

        // Robot 1 stays owned, so even with 0 coins it shows Select rather than Buy.
        shop = Shop(0);
        shop.ArrowClicked(false);
        Assert.True(Active(shop.selectButton));
        Assert.False(Active(shop.buyButton));
    }

    [Fact]
    public void RobotShopTutorialLocksOtherButtonsAndSpendsNothing()
    {
        // The tutorial runs here because the first-time pref is not set: only Buy is usable and
        // animated, and every other button is not interactable.
        PlayerPrefs.SetInt(MyPlayerPrefs.coins, 300);
        Levels().LevelCardClicked(0);
        var shop = Find<RobotSelectionHandler>();
        Assert.True(Active(shop.buyButton) && shop.buyButton.GetComponent<Animation>().isPlaying);
        foreach (var b in new[] { shop.selectButton, shop.backButton, shop.rightArrow, shop.unloackAllButton, shop.watchVideoButton })
            Assert.False(b.GetComponent<UnityEngine.UI.Button>().interactable);
        // Each step moves the animation on to the next button, from Buy to Yes to Ok.
        shop.BuyClicked();
        Assert.True(shop.yesButton.GetComponent<Animation>().isPlaying);
        Assert.False(shop.buyButton.GetComponent<Animation>().isPlaying);
        shop.YesClicked();
        Assert.True(Active(shop.purchaseSuccessfulDialogue) && shop.okButton.GetComponent<Animation>().isPlaying);
        shop.OkButtonClicked(false);
        Assert.True(shop.backButton.GetComponent<UnityEngine.UI.Button>().interactable && Active(shop.selectButton));
        // The tutorial purchase is free: the 300 coins are untouched.
        Assert.Equal(300, PlayerPrefs.GetInt(MyPlayerPrefs.coins));

        // Reopening the shop does not rerun the tutorial: Back stays usable and Buy is hidden.
        shop.BackClicked();
        Find<LevelSelectionScript>().LevelCardClicked(0);
        Assert.True(shop.backButton.GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.False(Active(shop.buyButton));
    }

    [Fact]
    public void RobotShopUnlockAllVideoCoinsAndCoinStore()
    {
        var shop = Shop(0);
        // While unpaid, unlock-all and all three coin packs do nothing, so the coin text stays at
        // 0.
        shop.unlockAllButtonClicked();
        var store = shop.purchaseCoinsDialogue.GetComponent<StoreHandler>();
        shop.PurchaseCoinsDialogue();
        string[] packs = { "get500coins", "get1000coins", "get2000coins" };
        foreach (string pack in packs) store.InAppClicked(pack);
        store.BackButtonClicked();
        Assert.True(Active(shop.unloackAllButton));
        Assert.Equal("0", shop.totalCoinsText.text);

        shop.BackClicked();
        Find<LevelSelectionScript>().LevelCardClicked(0);
        // One video gives 100 coins.
        shop.watchVideoToGetCoins();
        Assert.Equal("100", shop.totalCoinsText.text);

        GSSInAppPurchases.paid = true;
        // Paid unlock-all hides its button and makes robot 2, two steps forward, selectable.
        shop.unlockAllButtonClicked();
        Assert.False(Active(shop.unloackAllButton));
        shop.ArrowClicked(false);
        shop.ArrowClicked(false);
        Assert.True(Active(shop.selectButton));

        shop.PurchaseCoinsDialogue();
        var buttons = new[] { store.coins500Button, store.coins1000Button, store.coins2000Button };
        // All three pack buttons start visible, and buying one hides it while the next stays up.
        Assert.True(buttons.All(Active));
        for (int i = 0; i < 3; i++)
        {
            store.InAppClicked(packs[i]);
            // Coins add up from the 100 of the video: i = 0 gives 100 + 500 * 1 = 600, i = 1 gives
            // 100 + 500 * 3 = 1600, and i = 2 gives 100 + 500 * 7 = 3600, matching packs of 500,
            // 1000 and 2000.
            Assert.Equal(100 + 500 * ((2 << i) - 1), PlayerPrefs.GetInt(MyPlayerPrefs.coins));
            Assert.False(Active(buttons[i]));
            Assert.True(i == 2 || Active(buttons[i + 1]));
        }
        // The shop's coin text only refreshes when the store is left, going from 100 to 3600.
        Assert.Equal("100", shop.totalCoinsText.text);
        store.BackButtonClicked();
        Assert.False(Active(shop.purchaseCoinsDialogue));
        Assert.Equal("3600", shop.totalCoinsText.text);
    }

    /// <summary>
    /// Stores a time as DateTime.ToBinary text, the same form read back with long.Parse and
    /// DateTime.FromBinary.
    /// </summary>
    static void Saved(string key, TimeSpan ago) => PlayerPrefs.SetString(key, DateTime.Now.Subtract(ago).ToBinary().ToString());

    /// <summary>Settings' Back reloads the scene.</summary>
    void Reload()
    {
        // Reloading through settings Back starts the scene again without a new app start.
        Find<MainMenuHandler>().SettingsClicked();
        Find<settings>().BackButtonClicked();
        Host.Run(0.1f);
    }

    [Fact]
    public void DailyRewardAddsTimeAwayOncePerStartAndPlayTimeAtQuit()
    {
        // 5 h saved, a start 2 h after the last quit: 7 h.
        PlayerPrefs.SetString("differnce", TimeSpan.FromHours(5).ToString());
        // A last quit 2 h ago plus 5 h saved gives 7 h, which is under 24 h, so no analytics line
        // is written.
        Saved("sysString", TimeSpan.FromHours(2));
        Load(0.1f);
        Assert.Equal(7, Math.Round(GameConstants.difference.TotalHours, 2));
        Assert.Equal(0, Count("Analytics"));

        // An hour on (start and last quit an hour further back), a reload, then quitting saves 8 h and the time.
        GameConstants.gameStartTime = DateTime.Now.AddHours(-1).ToBinary();
        // The reload must not add the 3 h away again; quitting adds only the 1 h since game start,
        // so 7 + 1 = 8 h rather than 10 h.
        Saved("sysString", TimeSpan.FromHours(3));
        Reload();
        Host.Quit();
        Assert.Equal(8, Math.Round(TimeSpan.Parse(PlayerPrefs.GetString("differnce")).TotalHours, 2));
        // Quitting saves the current time as the new last-quit time.
        Assert.True((DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("sysString")))).TotalSeconds < 5);
    }

    [Fact]
    public void DailyRewardIsClaimedAt24HoursOncePerStart()
    {
        PlayerPrefs.SetString("differnce", TimeSpan.FromHours(5).ToString());
        // 5 h saved plus 20 h away makes 25 h, which reaches 24 h: the reward is claimed once, the
        // reload does not claim it again, and the total restarts near zero.
        Saved("sysString", TimeSpan.FromHours(20));
        Load(0.1f);
        Reload();
        Assert.Equal(1, Count("Analytics: GameDailyRewardClaimed"));
        Assert.True(GameConstants.difference.TotalSeconds < 5);
    }

    [Fact]
    public void SoundDefaultsGameMusicMiniGunAfterCompleteAndRocketOnce()
    {
        Menu().SettingsClicked();
        // These are the defaults with no saved prefs: music 0.6 and effects 0.8, in the menu and
        // in gameplay alike.
        Assert.Equal(0.6f, Sound.mm.volume);
        Assert.Equal(0.8f, Sound.buttonClickSound.volume);
        Assert.True(Sound.buttonClickSound.isPlaying);

        PastObjective(0);
        Assert.True(Sound.gp.isPlaying);
        Assert.Equal(0.6f, Sound.gp.volume);
        // Holding fire starts the minigun sound and releasing it stops it, each checked one run
        // step later.
        Ui.FireClicked(true);
        Host.Run(0.1f);
        Assert.True(Sound.miniGunFireSound.isPlaying);
        Assert.Equal(0.8f, Sound.miniGunFireSound.volume);
        Ui.FireClicked(false);
        Host.Run(0.1f);
        Assert.False(Sound.miniGunFireSound.isPlaying);

        // The first rocket plays its sound; after stopping it and waiting 4 s, a second press
        // plays none.
        Ui.RocketClicked();
        Assert.True(Sound.rocketFireSound.isPlaying);
        Sound.rocketFireSound.Stop();
        Host.Run(4f);
        Ui.RocketClicked();
        Assert.False(Sound.rocketFireSound.isPlaying);

        // Fire held as the level completes: the gun's sound stops.
        Ui.FireClicked(true);
        Host.Run(0.1f);
        Ui.ShowLevelCompleteDialogue();
        Host.Run(0.1f);
        Assert.False(Sound.miniGunFireSound.isPlaying);
    }

    [Fact]
    public void LoadingFadesOutAndTestingButtonClicks()
    {
        // Half a second in, the loading layer is partly faded; by 1.1 s it is fully transparent.
        Load(0.5f);
        var layer = Find<LoadingHandler>().LoadingLayer;
        Assert.InRange(layer.color.a, 0.01f, 0.99f);
        Host.Run(0.6f);
        Assert.True(layer.color.a <= 0f);

        // The click sound is stopped first so that playing afterwards can only come from this
        // button.
        Sound.buttonClickSound.Stop();
        Find<Testing>().ButtonClicked();
        Assert.True(Sound.buttonClickSound.isPlaying);
    }
}
