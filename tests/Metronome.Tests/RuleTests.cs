/*
 * Checks the branches and error paths the jobs depend on: store and receipt failures through
 * IAPManager, tempo and meter limits, the ruler's mask, panels and the Android back key, analytics
 * events, the splash choice, the version check with and without a server, and timing rules for the
 * logo, notices and audio. startMainMenu stops at the main menu after 0.1 s, and builder gives
 * each Initialize a new configuration.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : Harness
{
    static void startMainMenu()
    {
        Driver.start();
        Driver.wait(0.1f);
    }

    static ConfigurationBuilder builder()
    {
        return ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
    }

    [Fact]
    public void StoreAnswersUnknownProductsAndFailedStartsWithTheirMessages()
    {
        startMainMenu();
        // Only another product is configured, so the month button finds nothing to buy.
        UnityPurchasing.Initialize(IAPManager.getInstance(), builder().AddProduct("another.product", ProductType.Subscription));
        Driver.click("SubscribeMonth");
        Assert.Equal("The product is unavailable.", text("ImmediateMessageText"));

        // An empty configuration fails to start, with its own message.
        UnityPurchasing.Initialize(IAPManager.getInstance(), builder());
        Assert.Equal("No products are available.", text("ImmediateMessageText"));
    }

    [Fact]
    public void DuplicateTransactionClosesThePromotionWithoutAMessage()
    {
        startMainMenu();
        // A duplicate transaction, even with no product, closes the promotion without any notice.
        IAPManager.getInstance().OnPurchaseFailed(null, PurchaseFailureReason.DuplicateTransaction);
        Assert.False(shown("Promote") || shown("ImmediateMessageText"));
    }

    [Fact]
    public void PaidNonRenewingSubscriptionIsStoredAndAnUnreadableReceiptFails()
    {
        startMainMenu();
        IAPManager iap = IAPManager.getInstance();
        ProductDefinition month = new ProductDefinition("month", ProductType.Subscription);
        // A readable JSON receipt completes the purchase and stores subscription 2.
        Assert.Equal(PurchaseProcessingResult.Complete, iap.ProcessPurchase(new PurchaseEventArgs(new Product(month, "{\"productId\": \"month\"}"))));
        Assert.Equal("Thank you! Your subscription is active.", text("ImmediateMessageText"));
        Assert.Equal(2, PlayerPrefs.GetInt("subscription", 0));
        Assert.False(shown("Promote"));
        // The app receipt is then checked too, and the stand-in store has none to give.
        Assert.Equal("The receipt could not be requested.", text("PromptText"));
        // Dismisses the receipt alert so the next one can be read.
        Driver.click("PromptDialog");

        // A receipt that cannot be read gives both a notice naming the product and a prompt with a
        // code.
        iap.ProcessPurchase(new PurchaseEventArgs(new Product(month, "not a receipt")));
        Assert.Equal("Unreadable receipt for month", text("ImmediateMessageText"));
        Assert.Equal("003 The receipt could not be validated.", text("PromptText"));
    }

    [Fact]
    public void MeterOffPlaysOnlyWeakClicks()
    {
        PlayerPrefs.SetInt("bpm", 120);
        // With index 0 there are no accents: at 0.5 s apart, 2.2 s gives four weak clicks.
        PlayerPrefs.SetInt("meterindex", 0);
        toPlay();
        Driver.click("WaveButton");
        Driver.wait(2.2f);
        Assert.Equal(4, printed("play click_weak"));
        Assert.Equal(0, printed("play click_strong"));
    }

    [Fact]
    public void TempoChangesOnlyWhenAMarkerReachesTheIndicatorAndNeverToZero()
    {
        toPlay();
        // Half a cell does not bring the next marker to the indicator, so the tempo stays 30.
        Driver.drag("BPMGrid", Scenes.RULER_CELL / 2);
        Assert.Equal("30", text("BPMLabel"));
        // Zero is refused, and the tempo stays 30.
        MetronomeManager.getInstance().BPMValue = 0;
        Assert.Equal(30, MetronomeManager.getInstance().BPMValue);
    }

    [Fact]
    public void PressOnTheRulerLiftsItsMaskUntilRelease()
    {
        toPlay();
        // A press off the ruler leaves the mask; a press on the selected marker lifts it until the
        // release frame.
        Input.mousePosition = Driver.camera.WorldToScreenPoint(Driver.find("WaveButton").transform.position);
        Engine.mouseDown = true;
        Driver.frame();
        Assert.True(shown("BPMMask"));
        Input.mousePosition = Driver.camera.WorldToScreenPoint(BPMMarkerListItem.LastSelected.transform.position);
        Engine.mouseDown = true;
        Driver.frame();
        Assert.False(shown("BPMMask"));
        Engine.mouseUp = true;
        Driver.frame();
        Assert.True(shown("BPMMask"));
    }

    [Fact]
    public void HelpShowsHowToPlayAndQuitLeadsToTheMainMenu()
    {
        toPlay();
        // Help shows the how-to text, a tap on it closes it, and Quit then leads to the main menu.
        Driver.click("HelpButton");
        Assert.StartsWith("Drag the ruler", text("HowToPlay"));
        Driver.click("HowToPlay");
        Assert.False(shown("HowToPlay"));
        Driver.click("QuitButton");
        Driver.wait(1.2f);
        Assert.True(shown("StartLabel"));
    }

    [Fact]
    public void MoreGamesListsEachGameWithItsLinksAndCloses()
    {
        toPlay();
        Driver.click("RightButton");
        Driver.wait(1.3f);
        Driver.click("MoreGamesButton");
        // The list is scrolled, then closed and reopened to show it reset to the top.
        Driver.drag("Desc", 100);
        Driver.click("CloseMoreGames");
        Driver.click("MoreGamesButton");
        // Reopened at the top of the list.
        Assert.Equal(0, MoreGamesManager.getInstance().MoreGamesSV.transform.localPosition.y);
        Assert.False(shown("LevelSelectionSV"));
        // Two games are listed, the first with its description and one link per store.
        Assert.Equal(2, MoreGamesManager.getInstance().MoreGamesGrid.transform.childCount);
        Assert.Equal("A puzzle game for short breaks.", text("Desc"));
        Driver.click("AppStore");
        // Each store button opens its own link once.
        Driver.click("GooglePlay");
        Assert.Equal(1, printed("OpenURL https://example.com/appstore/game1"));
        Assert.Equal(1, printed("OpenURL https://example.com/android/game1"));
        Driver.click("CloseMoreGames");
        Assert.True(shown("LevelSelectionSV"));
    }

    [Fact]
    public void AndroidBackKeyClosesMoreGamesFirstThenLeavesLevelSelection()
    {
        toPlay();
        Driver.click("RightButton");
        Driver.wait(1.3f);
        // Android is set here, before the back key is pressed twice: the first press closes More
        // Games, the second leaves for the main menu.
        Application.platform = RuntimePlatform.Android;
        Driver.click("MoreGamesButton");
        Driver.key(KeyCode.Escape);
        Assert.False(shown("MoreGames"));
        Assert.True(shown("LevelSelectTitle"));
        Driver.key(KeyCode.Escape);
        Driver.wait(1.2f);
        Assert.True(shown("StartLabel"));
    }

    [Fact]
    public void AndroidReportsSplashTempoMeterAndPlayTimeToAnalytics()
    {
        Driver.start();
        Driver.frame();
        // Android is set after the first frame, and the splash use is reported once by the time
        // play is reached.
        Application.platform = RuntimePlatform.Android;
        Driver.wait(4.5f);
        Assert.Equal(1, printed("Analytics event useSplash1"));
        // From 30, three cells give 33.
        Driver.drag("BPMGrid", 3 * Scenes.RULER_CELL);
        Assert.Equal("33", text("BPMLabel"));
        Assert.Equal(1, printed("Analytics event setBPM"));
        Driver.click("MeterTag");
        Driver.click("Meter4/4");
        Assert.Equal(1, printed("Analytics event setMeter"));
        Driver.click("WaveButton");
        Driver.wait(5.1f);
        Driver.click("WaveButton");
        // 5.1 s of play is reported as 00:05, in minutes and seconds.
        Assert.Equal(1, printed("Analytics event playingTime 00:05"));

        restart(DataFolder);
        Driver.wait(0.1f);
        Assert.Equal(0, printed("Analytics event useSplash1"));
    }

    [Fact]
    public void SplashMatchingTheScreensRatioExactlyIsChosen()
    {
        // 1536 × 2048 is 3:4, and the splash with exactly that size is chosen.
        Screen.width = 1536;
        Screen.height = 2048;
        startMainMenu();
        Assert.Equal("splash1_1536_2048", Resident.HUD_MAIN_MENU_BG_TEXTURE.mainTexture.name);
    }

    [Fact]
    public void SameVersionOrNoServerShowsNoUpgradeTip()
    {
        // The server lives across tests, so requests are counted from here.
        int requests = VersionServer.Requests;
        toPlay();
        runFor(5, () => VersionServer.Requests > requests);
        // A short extra run lets the reply be handled before the check for the tip.
        runFor(0.3f);
        Assert.True(VersionServer.Requests > requests);
        Assert.False(shown("UpgradeTipLabel"));

        // With the server closed no tip appears either; Dispose starts the server again for later
        // tests.
        serverDown();
        restart(DataFolder);
        Driver.wait(4.5f);
        runFor(1);
        Assert.False(shown("UpgradeTipLabel"));
    }

    [Fact]
    public void LogoFadeWaitsTwoSecondsBeforeMovingOn()
    {
        Scenes.register();
        Engine.loadScene(0);
        Object.Destroy(Driver.find("Entry"));
        Engine.loadScene(1);
        // The logo hands over to the loading screen between 2.9 s and 3.2 s.
        Driver.wait(2.9f);
        Assert.False(shown("LoadingLabel"));
        Driver.wait(0.3f);
        Assert.True(shown("LoadingLabel"));
    }

    [Fact]
    public void NewNoticeRestartsTheCountdown()
    {
        startMainMenu();
        PromptDialogManager.getInstance().openImmediateMessageDialog("first");
        Driver.wait(1.5f);
        // The second notice at 1.5 s restarts the 2 s countdown: it is shown at 3.0 s and gone by
        // 3.6 s.
        PromptDialogManager.getInstance().openImmediateMessageDialog("second");
        Driver.wait(1.5f);
        Assert.Equal("second", text("ImmediateMessageText"));
        Driver.wait(0.6f);
        Assert.False(shown("ImmediateMessageText"));
    }

    [Fact]
    public void SameMusicIsNotRestartedAndRepeatedOrDisabledEffectsAreDropped()
    {
        startMainMenu();
        AudioPlayer player = AudioPlayer.getInstance();
        player.playBGM(1);
        // Asking for the playing track again does not restart it.
        player.playBGM(1);
        Assert.Equal(1, printed("play bgm_level_selection"));

        AudioSource weak = MetronomeManager.getInstance().SfxWeakPrefab.GetComponent<AudioSource>();
        Assert.NotNull(player.playSFX(weak));
        Driver.wait(0.3f);
        // Replayed 0.3 s later, the same effect is dropped; 0.45 s after the first play it plays
        // again.
        Assert.Null(player.playSFX(weak));
        Driver.wait(0.15f);
        Assert.NotNull(player.playSFX(weak));
        Driver.wait(0.5f);
        // Once effects are disabled, playSFX returns null.
        player.disableSFX();
        Assert.Null(player.playSFX(weak));
    }
}
