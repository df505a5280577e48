/*
 * Drives the program through its scenes with Driver taps, drags, keys and timed waits, then reads
 * labels, live components, PlayerPrefs and the engine's printed log. toPlay reaches the metronome
 * screen with its saved tempo and meter. restart on the same data folder shows what persisted.
 * clicks() turns logged playback into times and kinds so tempo and accents can be measured. Waits
 * advance game time, while runFor spins real time for the version request.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PathologicalGames;
using UnityEngine;
using Xunit;

// One short test for each job, through the example's scenes as the program joins them.
public class JobTests : Harness
{
    [Fact]
    public void StartShowsTheMainMenuThenLoadsTheMetronomeWithTheSavedTempoAndMeter()
    {
        // Saved before start; meter index 4 shows as 4/4 once loaded, as index 3 is 3/4 below.
        PlayerPrefs.SetInt("bpm", 120);
        PlayerPrefs.SetInt("meterindex", 4);
        Driver.start();
        Driver.wait(0.1f);
        Assert.Equal("splash1_1080_2016", Resident.HUD_MAIN_MENU_BG_TEXTURE.mainTexture.name);
        Assert.Equal("(C)2017 All Rights Reserved.", text("Copyright"));
        Assert.Equal("Tap to start", text("StartLabel"));

        // No tap is given: by 3.2 s the main menu has moved on to the loading screen by itself,
        // and 1.3 s later the metronome shows.
        Driver.wait(3.1f);
        Assert.True(shown("LoadingLabel"));
        Assert.False(shown("StartLabel"));
        Driver.wait(1.3f);
        Assert.False(shown("LoadingLabel"));
        Assert.Equal("120", text("BPMLabel"));
        Assert.Equal("4/4", text("MeterLabel"));
    }

    [Fact]
    public void DraggingTheRulerSetsAndSavesTheTempoAndItsName()
    {
        toPlay();
        // The fresh tempo, 30, is named Grave.
        Assert.Equal("Grave", text("FocusName"));
        // The ruler numbers 1 and each tenth tempo.
        Assert.Equal(new[] { 1 }.Concat(Enumerable.Range(1, 23).Select(i => i * 10)).Select(i => i.ToString()),
            Engine.liveComponents().OfType<UILabel>().Where(l => l.transform.parent.GetComponent<BPMMarkerListItem>() != null).Select(l => l.text));
        // Each ruler cell is one beat per minute: from 30, eleven cells give 41.
        Driver.drag("BPMGrid", 11 * Scenes.RULER_CELL);
        Assert.Equal("41", text("BPMLabel"));
        Assert.Equal("Lento", text("FocusName"));
        Assert.Equal(41, PlayerPrefs.GetInt("bpm", 0));

        // A restart on the same data folder reloads the saved 41.
        restart(DataFolder);
        Driver.wait(4.5f);
        Assert.Equal("41", text("BPMLabel"));
    }

    [Fact]
    public void MeterPanelSetsAndSavesTheMeterAndThePopupListFollows()
    {
        toPlay();
        // The list starts at 4/4, but its first report restores the saved meter.
        Assert.Equal("2/4", text("MeterLabel"));
        Driver.click("MeterTag");
        Assert.True(shown("MeterClose"));
        // The ruler grid is hidden while the meter panel is open.
        Assert.False(shown("BPMGrid"));
        Driver.click("Meter3/4");
        // The wait lets the panel settle back at y = -520.
        Driver.wait(0.4f);
        Assert.Equal("3/4", text("MeterLabel"));
        Assert.Equal(3, PlayerPrefs.GetInt("meterindex", 0));
        MeterSettingsManager meters = MeterSettingsManager.getInstance();
        // Of the twelve marks, only the one for index 3 is on.
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 12).Where(i => meters.MetersSelectedMark[i].activeSelf));
        Assert.Equal(Color.white, meters.LabelMeters[3].color);
        Assert.Equal(-520, meters.Panel.localPosition.y, 3);
        Assert.True(shown("MeterTag"));
        Assert.True(shown("BPMGrid"));

        // The popup list changes the label but leaves the saved index at 3.
        Driver.select("MeterList", "6/8");
        Assert.Equal("6/8", text("MeterLabel"));
        Assert.Equal(3, PlayerPrefs.GetInt("meterindex", 0));
    }

    // The clicks played, in order: their game times and kinds.
    static (float time, string kind)[] clicks()
    {
        // Matches lines like '[time] play click_kind'; the time is parsed with the invariant
        // culture so a comma-decimal machine reads it the same way.
        return Engine.printed.Select(l => Regex.Match(l, @"^\[(.*)\] play click_(\w+)$")).Where(m => m.Success)
            .Select(m => (float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), m.Groups[2].Value)).ToArray();
    }

    [Fact]
    public void WaveButtonPlaysClicksInTheTempoWithAStrongClickEachBar()
    {
        PlayerPrefs.SetInt("bpm", 120);
        // At 120 bpm clicks fall 0.5 s apart, so six fit in 3.2 s; index 3 is 3/4, so every third
        // click is strong.
        PlayerPrefs.SetInt("meterindex", 3);
        toPlay();
        Driver.click("WaveButton");
        Driver.wait(3.2f);
        var played = clicks();
        Assert.Equal("weak weak strong weak weak strong", string.Join(" ", played.Select(c => c.kind)));
        // 60 / 120 seconds apart, give or take the frames that the beat's steps take.
        for (int i = 1; i < played.Length; i++) Assert.InRange(played[i].time - played[i - 1].time, 0.49f, 0.5f + 2 * Driver.FRAME);

        // A second press stops playback: two more seconds add no clicks.
        Driver.click("WaveButton");
        Driver.wait(2f);
        Assert.Equal(6, clicks().Length);
        Transform waves = PoolManager.Pools["Waves"].transform;
        // Six waves, spawned from fewer copies: the pool reuses those that faded.
        Assert.InRange(waves.childCount, 1, 5);
        Assert.All(Enumerable.Range(0, waves.childCount), i => Assert.False(waves.GetChild(i).gameObject.activeSelf));
    }

    [Fact]
    public void PauseResumesOrConfirmsAResetOrTheWayBackToTheMainMenu()
    {
        toPlay();
        Driver.click("PauseButton");
        // Pausing stops game time, and Resume sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Resident.HUD_PAUSE_MENU.activeSelf);
        Driver.click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Resident.HUD_PAUSE_MENU.activeSelf);

        Driver.click("PauseButton");
        Driver.click("PauseReset");
        Driver.click("ConfirmYes");
        // A confirmed reset keeps the game on the metronome screen rather than the main menu.
        Driver.wait(1.2f);
        Assert.False(shown("StartLabel"));
        Assert.True(Resident.HUD_PLAY.activeSelf);

        Driver.click("PauseButton");
        Driver.click("PauseMainMenu");
        // ConfirmNo closes only the dialog, leaving the pause menu open for the next choice.
        Driver.click("ConfirmNo");
        Assert.False(Resident.HUD_CONFIRM_DIALOG.activeSelf);
        Driver.click("PauseMainMenu");
        Driver.click("ConfirmYes");
        // Time runs again at once, so the waits below advance the scene change.
        Assert.Equal(1, Time.timeScale);
        Driver.wait(1.2f);
        Assert.True(shown("StartLabel"));
        Assert.False(Resident.HUD_CONFIRM_DIALOG.activeSelf || Resident.HUD_PAUSE_MENU.activeSelf || Resident.HUD_PLAY.activeSelf);
        // Back at the main menu, play is reached again without input, and the dialogs stay closed.
        Driver.wait(4.5f);
        Assert.True(Resident.HUD_PLAY.activeSelf);
        Assert.False(Resident.HUD_CONFIRM_DIALOG.activeSelf || Resident.HUD_PAUSE_MENU.activeSelf);

        // Quit while paused leaves too.
        Driver.click("PauseButton");
        Driver.click("QuitButton");
        Driver.wait(1.2f);
        Assert.True(shown("StartLabel"));
    }

    /// <summary>
    /// Reaches level selection from the metronome screen through RightButton and a 1.3 s
    /// transition.
    /// </summary>
    static void toLevelSelection()
    {
        toPlay();
        Driver.click("RightButton");
        Driver.wait(1.3f);
    }

    [Fact]
    public void LevelSelectionLocksLevelsPastTheMilestoneAndStartsAChosenLevel()
    {
        // Level is zero-based: milestone 2 opens buttons 0 to 2, and Level3 sets Level to 2.
        PlayerPrefs.SetInt("milestone", 2);
        toLevelSelection();
        Assert.Equal("Select a level", text("LevelSelectTitle"));
        LevelSelListItem levels = Driver.find("LevelSelListItem(Clone)").GetComponent<LevelSelListItem>();
        Assert.Equal(new[] { true, true, true, false }, levels.Buttons.Take(4).Select(b => b.enabled));
        Assert.Equal("UI_SelectStage_Button_0", levels.Buttons[15].GetComponent<UISprite>().spriteName);
        // A locked level ignores the click, and the selection stays open.
        Driver.click("Level4");
        Assert.True(shown("LevelSelectTitle"));

        Driver.click("Level3");
        Assert.Equal(2, Global.getInstance().Level);
        Driver.wait(1.5f);
        Assert.False(shown("LevelSelectTitle"));
        Assert.False(shown("LevelSelListItem(Clone)"));
        Assert.True(shown("BPMLabel"));
    }

    [Fact]
    public void NewerVersionShowsTheUpgradeTipWhoseButtonOpensTheChannelsStore()
    {
        // The reply is the version followed by four store links split by '|'; the channel in this
        // run opens store/2.
        VersionServer.Reply = "1.3.0|https://store/0|https://store/1|https://store/2|https://store/3";
        toPlay();
        // The version request goes over the network, so frames run in real time until the tip
        // appears or 5 s pass.
        runFor(5, () => shown("UpgradeTipLabel"));
        Assert.Equal("Version 1.3.0 is out. Upgrade now?", text("UpgradeTipLabel"));
        Driver.click("UpgradeButton");
        Assert.Equal(1, printed("OpenURL https://store/2"));
        Driver.click("UpgradeCancel");
        Assert.False(shown("UpgradeTipLabel"));
    }

    [Fact]
    public void TutorialShowsOnTheFirstTwoPlaysAndOnHelp()
    {
        // With fte at 1 the tutorial still opens; finishing it stores 2, after which a restart
        // skips it.
        PlayerPrefs.SetInt("fte", 1);
        toPlay();
        for (int page = 1; page <= 4; page++)
        {
            // Exactly one page shows at a time, in order.
            Assert.Equal(new[] { "FTEPage" + page }, Enumerable.Range(1, 4).Select(i => "FTEPage" + i).Where(shown));
            Driver.click("FTEOk");
        }
        Assert.False(shown("FTEOk"));
        Assert.Equal(2, PlayerPrefs.GetInt("fte", 0));

        restart(DataFolder);
        Driver.wait(4.5f);
        Assert.False(shown("FTEOk"));
        Driver.click("TutorialButton");
        Assert.True(shown("FTEPage1"));
    }

    [Fact]
    public void StatisticsListTodaysSecondsPlayedAndKeepThem()
    {
        toPlay();
        Driver.click("WaveButton");
        // 5.1 s of play is listed as 5 whole seconds after the short date and '-'.
        Driver.wait(5.1f);
        Driver.click("WaveButton");
        Driver.click("Statistics");
        Assert.Equal(DateTime.Today.ToShortDateString() + "-5秒\n", text("PromptText"));

        // The total was saved, so a restart lists it again.
        restart(DataFolder);
        Driver.wait(4.5f);
        Driver.click("Statistics");
        Assert.Equal(DateTime.Today.ToShortDateString() + "-5秒\n", text("PromptText"));
    }

    [Fact]
    public void PromptsQueueAlertsAndNoticesHideThemselvesEvenWhilePaused()
    {
        Driver.start();
        Driver.wait(0.1f);
        PromptDialogManager prompts = PromptDialogManager.getInstance();
        prompts.openAlert("first");
        // Alerts queue: the second waits until the first is dismissed.
        prompts.openAlert("second");
        Assert.Equal("first", text("PromptText"));
        Driver.click("PromptDialog");
        Assert.Equal("second", text("PromptText"));
        Driver.click("PromptDialog");
        Assert.False(shown("PromptText"));

        // With game time stopped the notice still closes between 1.9 s and 2.1 s, so its countdown
        // ignores the time scale.
        Time.timeScale = 0;
        prompts.openImmediateMessageDialog("saved", PromptDialogManager.ImmediateMessageMode.WARNING);
        // WARNING mode sets the alert mark.
        Assert.Equal("immediate_msg_alert", prompts.ImmediateMessageMark.spriteName);
        Driver.wait(1.9f);
        Assert.True(shown("ImmediateMessageText"));
        Driver.wait(0.2f);
        Assert.False(shown("ImmediateMessageText"));

        prompts.openActivityIndicator();
        Assert.True(shown("ActivityIndicator") && shown("Holdon"));
        prompts.closeActivityIndicator();
        Assert.False(shown("ActivityIndicator") || shown("Holdon"));
    }

    [Fact]
    public void HelpPanelCopiesSavesTheQrCodeAndCloses()
    {
        Driver.start();
        Driver.wait(0.1f);
        // The clipboard write shows up in the log and is confirmed by a notice.
        Driver.click("HelpCopy");
        Assert.Equal(1, printed("Clipboard Metronome"));
        Assert.Equal("Copied to the clipboard", text("ImmediateMessageText"));
        Driver.click("HelpSaveQR");
        Assert.Equal("QR code saved", text("ImmediateMessageText"));
        byte[] jpeg = File.ReadAllBytes(Path.Combine(DataFolder, "ixvaniaqr.jpg"));
        // The saved QR image begins with the JPEG start-of-image marker.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2));
        Driver.click("HelpOk");
        Assert.False(HelpManager.getInstance().PromotionRoot.activeSelf || HelpManager.getInstance().TermsRoot.activeSelf);
        Assert.False(shown("HelpCopy"));
    }

    [Fact]
    public void SubscribingIsDeclinedByTheStoreAndRestoreFindsNothing()
    {
        Driver.start();
        Driver.wait(0.1f);
        // The store declines the purchase: a failure notice with the failed mark appears, and the
        // activity indicator is closed again.
        Driver.click("SubscribeWeek");
        Assert.Equal("The payment was declined.", text("ImmediateMessageText"));
        Assert.Equal("immediate_msg_failed", PromptDialogManager.getInstance().ImmediateMessageMark.spriteName);
        Assert.False(shown("ActivityIndicator"));
        // Waiting past the notice's 2 s lets the check below tell that restoring shows nothing.
        Driver.wait(2.1f);
        Driver.click("RestorePurchase");
        Assert.False(shown("ActivityIndicator") || shown("ImmediateMessageText"));
        Assert.Equal(0, PlayerPrefs.GetInt("subscription", 0));
    }

    [Fact]
    public void SoundTogglesStopAndResumeMusicAndLoopedEffects()
    {
        Driver.start();
        Driver.wait(0.1f);
        AudioPlayer player = AudioPlayer.getInstance();
        player.playBGM(1);
        // A looping effect source, handed to playSFX, which returns the source it plays; the mute
        // checks below read that source.
        GameObject burning = Engine.template("Burning");
        AudioSource loop = burning.AddComponent<AudioSource>();
        loop.loop = true;
        loop.playOnAwake = false;
        AudioSource looping = player.playSFX(loop);
        // The toggles sit in the pause menu, so it is shown for the clicks to land.
        Resident.HUD_PAUSE_MENU.SetActive(true);

        Driver.click("BGMToggle");
        Driver.click("SFXToggle");
        Assert.False(player.BGMSource.isPlaying);
        Assert.True(looping.mute);
        Driver.click("BGMToggle");
        Driver.click("SFXToggle");
        Assert.True(player.BGMSource.isPlaying);
        Assert.False(looping.mute);
        // Music is started again on the second toggle, so the track is logged twice.
        Assert.Equal(2, printed("play bgm_level_selection"));
    }

    [Fact]
    public void ChineseLocaleGivesChineseStringsAndFontOthersEnglish()
    {
        // Simplified Chinese picks the Chinese strings and font; Traditional Chinese falls back to
        // English.
        Environment.SetEnvironmentVariable("LC_ALL", "zh_CN.UTF-8");
        Driver.start();
        Driver.wait(0.1f);
        Assert.Equal("点击开始", text("StartLabel"));
        Assert.Same(Global.getInstance().FONT_CH, Global.getInstance().GLOBAL_FONT.dynamicFont);

        Environment.SetEnvironmentVariable("LC_ALL", "zh_TW.UTF-8");
        restart(DataFolder);
        Driver.wait(0.1f);
        Assert.Equal("Tap to start", text("StartLabel"));
        Assert.Same(Global.getInstance().FONT_EN, Global.getInstance().GLOBAL_FONT.dynamicFont);
    }

    [Fact]
    public void F1WritesScreenshotsUnderTheNextUnusedNumber()
    {
        string cwd = Directory.GetCurrentDirectory();
        // Screenshots land in the current directory, so it is moved to the data path and restored
        // in finally for the tests that follow.
        Directory.SetCurrentDirectory(Application.persistentDataPath);
        try
        {
            Driver.start();
            Driver.key(KeyCode.F1);
            Assert.True(File.Exists("screenshot1.png"));
            // Number 2 is taken by an empty file, so the next shot skips to 3.
            File.WriteAllText("screenshot2.png", "");
            Driver.key(KeyCode.F1);
            // The file decodes as a real image as wide as the screen.
            Assert.Equal(Screen.width, StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes("screenshot3.png")).Width);
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
        }
    }

    [Fact]
    public void AndroidBackKeyAsksBeforeQuittingTheMainMenu()
    {
        Driver.start();
        Driver.wait(0.1f);
        // The first back press only warns; the second requests quit.
        Application.platform = RuntimePlatform.Android;
        Driver.key(KeyCode.Escape);
        Assert.Equal("Press back again to quit", text("QuitPrompt"));
        Assert.False(Engine.quitRequested);
        Driver.key(KeyCode.Escape);
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void LogoSkipsToTheMainMenuOnATap()
    {
        Scenes.register();
        Engine.loadScene(0);
        // With scene 0's Entry removed, the logo scene is loaded by hand.
        UnityEngine.Object.Destroy(Driver.find("Entry"));
        Engine.loadScene(1);
        Driver.wait(0.1f);
        Assert.Equal(1, printed("play bgm_logo"));
        Driver.click("LogoScreen");
        // A tap skips the logo wait, and 1.2 s later the main menu is up.
        Driver.wait(1.2f);
        Assert.False(Resident.HUD_LOGO.activeSelf);
        Assert.True(shown("StartLabel"));
    }
}
