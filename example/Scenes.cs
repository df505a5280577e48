// The engine's part: builds the scenes that the scripts expect, wired as the editor would wire
// their public fields. Scene 0 holds the resident objects; scenes 1 to 6 are each a root with its
// scene engine, numbered as Global's SCENE_ constants.
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Each builder below makes its objects fresh on every call, and each helper returns what it made
/// so that calls can nest: obj(...) can sit inside hidden(...), and a label or a button can be
/// created as the parent of another label.
/// </summary>
public static class Scenes
{
    // Grid cells, ruler start, middle layer and indicator agree with MetronomeManager.onLoadBPM:
    // the saved tempo's marker sits at the indicator, and one cell is one tempo step.
    public const float RULER_CELL = 20f;
    /// <summary>
    /// The ruler grid sits this far above the middle layer's origin, and UIGrid lays its children
    /// downward, so child i ends up at y = 410 − 20·i in ruler space.
    /// </summary>
    const float RULER_START = 410f;
    /// <summary>
    /// The middle layer and the indicator both start at local y 0 under the ruler root, so the
    /// indicator marks the middle layer's origin until a script moves the layer.
    /// </summary>
    const float MIDDLE_LAYER = 0f;
    const float INDICATOR = 0f;
    /// <summary>
    /// The name column steps 45 per row, independently of the ruler's 20, so its rows do not line
    /// up one-to-one with ruler markers by position.
    /// </summary>
    const float NAME_CELL = 45f;

    /// <summary>
    /// Filled by hidden() during entry() and its helpers, then handed to DeactivateManager at the
    /// end of entry(). It is created anew at the start of entry(), so a second entry() starts an
    /// empty list; hidden() called before any entry() would find it null.
    /// </summary>
    static List<GameObject> s_hidden;

    public static void register()
    {
        // entry goes first, followed by six builders in scene-number order; each lambda builds
        // only its scene's root and engine when called, and only the logo scene gets a child
        // object.
        Engine.registerScenes(entry,
            () =>
            {
                SceneEngine_Logo logo = scene<SceneEngine_Logo>("Scene_Logo");
                // The logo music's source lives on a child of the scene root, so it belongs to
                // that scene's tree; its clip carries only the name and is set to play on awake.
                logo.LogoBGM = audio(obj("LogoBGM", logo.SCENE_ROOT), "bgm_logo", true);
            },
            () => scene<SceneEngine_MainMenu>("Scene_MainMenu"),
            () => scene<SceneEngine_Play>("Scene_Play"),
            () => scene<SceneEngine_StageClear>("Scene_StageClear"),
            () => scene<SceneEngine_LevelSelection>("Scene_LevelSelection"),
            () => scene<SceneEngine_Loading>("Scene_Loading"));
    }

    /// <summary>
    /// The engine component sits on the root it controls, and SCENE_ROOT points back at that same
    /// object. The typed engine is returned so that a caller can wire more fields, as the logo
    /// scene does.
    /// </summary>
    static T scene<T>(string name) where T : SceneEngine
    {
        GameObject root = obj(name, null);
        T engine = root.AddComponent<T>();
        engine.SCENE_ROOT = root;
        return engine;
    }

    /// <summary>
    /// x and y are local to the parent (z is always 0); with a null parent the object is a root, so
    /// they are its scene position.
    /// </summary>
    static GameObject obj(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Only records the object for DeactivateManager and leaves it active here; it returns the same
    /// object so it can wrap an obj(...) call inline.
    /// </summary>
    static GameObject hidden(GameObject go)
    {
        s_hidden.Add(go);
        return go;
    }

    /// <summary>
    /// With the default empty text, a label prints nothing in Driver.screen or Driver's change
    /// reports until a script gives it text.
    /// </summary>
    static UILabel label(string name, GameObject parent, string text = "", float x = 0, float y = 0)
    {
        UILabel l = obj(name, parent, x, y).AddComponent<UILabel>();
        l.text = text;
        return l;
    }

    /// <summary>
    /// A null texture keeps the widget out of Driver.screen's listing, which only prints textures
    /// whose mainTexture is set.
    /// </summary>
    static UITexture texture(string name, GameObject parent, Texture tex = null)
    {
        UITexture t = obj(name, parent).AddComponent<UITexture>();
        t.mainTexture = tex;
        return t;
    }

    /// <summary>
    /// Its name is what Driver.screen prints in brackets, for example "Logo: [logo]".
    /// </summary>
    static Texture2D placeholder(string name)
    {
        Texture2D t = new Texture2D(8, 8);
        t.name = name;
        return t;
    }

    /// <summary>
    /// Driver.click finds the object by name and sends it OnClick, and UIButton then runs onClick.
    /// With a null target no delegate is added, so a click on that button does nothing. The args
    /// are stored in the delegate and passed on every click.
    /// </summary>
    static UIButton button(string name, GameObject parent, MonoBehaviour target, string method, params object[] args)
    {
        GameObject go = obj(name, parent);
        go.AddComponent<UISprite>();
        go.AddComponent<BoxCollider>().size = new Vector3(120, 60, 1);
        UIButton b = go.AddComponent<UIButton>();
        if (target != null) b.onClick.Add(new EventDelegate(target, method, args));
        return b;
    }

    static void buttons(GameObject parent, MonoBehaviour target, params string[] namesAndMethods)
    {
        // Takes name and method pairs: ("A", "onA", "B", "onB") makes buttons A and B. An odd
        // count reads past the end of the array and throws.
        for (int i = 0; i < namesAndMethods.Length; i += 2) button(namesAndMethods[i], parent, target, namesAndMethods[i + 1]);
    }

    static AudioSource audio(GameObject go, string clip, bool playOnAwake)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        // The clip is an empty AudioClip that only carries a name, enough for scripts and prints
        // to tell the clips apart.
        a.clip = new AudioClip { name = clip };
        a.playOnAwake = playOnAwake;
        return a;
    }

    static T manager<T>(string name) where T : Component
    {
        // Each manager is its own root object named after it, holding that one component.
        return obj(name, null).AddComponent<T>();
    }

    static void entry()
    {
        // Reset first, because every hidden() call below adds to it.
        s_hidden = new List<GameObject>();
        // The first root, so that it hides the HUDs before any of them wakes.
        DeactivateManager deactivate = manager<DeactivateManager>("DeactivateManager");

        Global global = manager<Global>("Global");
        global.GLOBAL_FONT = new UIFont { name = "GlobalFont" };
        global.FONT_CH = new Font { name = "FontCH" };
        global.FONT_EN = new Font { name = "FontEN" };
        // Driver.frame leaves SceneEngine_Entry out when it looks for scenes that came or went, so
        // this root never triggers a full screen print.
        scene<SceneEngine_Entry>("Entry");

        GameObject ui = obj("UI Root", null);
        // The one camera: Driver.press turns world positions into mouse positions with it, and
        // MetronomeManager.BPMCamera is given the same camera.
        Driver.camera = ui.AddComponent<Camera>();
        ResidentPrefabs rp = manager<ResidentPrefabs>("ResidentPrefabs");
        HUDListener hud = manager<HUDListener>("HUDListener");

        rp.HUD_LOADING = hidden(obj("HUD_Loading", ui));
        label("LoadingLabel", rp.HUD_LOADING, "...");

        rp.HUD_LOGO = hidden(obj("HUD_Logo", ui));
        texture("Logo", rp.HUD_LOGO, placeholder("logo"));
        // The tween runs from 0 to TweenAlpha's default of 1 over the default one second of
        // unscaled time, then calls onAlphaTweenComplete_Logo on the HUD listener.
        hud.FADEOUT_TWEENER = rp.HUD_LOGO.AddComponent<TweenAlpha>();
        hud.FADEOUT_TWEENER.from = 0;
        hud.FADEOUT_TWEENER.onFinished.Add(new EventDelegate(hud, "onAlphaTweenComplete_Logo"));
        button("LogoScreen", rp.HUD_LOGO, hud, "onClickScreen_Logo");

        rp.HUD_MAIN_MENU = hidden(obj("HUD_MainMenu", ui));
        rp.HUD_MAIN_MENU_BG_TEXTURE = texture("MainMenuBG", rp.HUD_MAIN_MENU);
        rp.HUD_MAIN_MENU_COPYRIGHT = label("Copyright", rp.HUD_MAIN_MENU);
        rp.HUD_MAIN_MENU_VERSION = label("Version", rp.HUD_MAIN_MENU);
        rp.HUD_MAIN_MENU_TEXT_BG = obj("TextBG", rp.HUD_MAIN_MENU);
        rp.HUD_MAIN_MENU_ENTRY = obj("MainMenuEntry", rp.HUD_MAIN_MENU);
        rp.LABEL_MAIN_MENU_START = label("StartLabel", rp.HUD_MAIN_MENU_ENTRY);
        // Unlike button(), this gives the start label a UIButton without a sprite or collider, so
        // UICamera.lastHit.collider is null when Driver clicks it.
        rp.LABEL_MAIN_MENU_START.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(hud, "onButtonClick_MainMenu"));
        buttons(rp.HUD_MAIN_MENU_ENTRY, hud, "QuickStart", "onMainMenuQuickStartButtonClick", "Arcade", "onMainMenuArcadeButtonClick",
            "Challenge", "onMainMenuChallengeButtonClick");
        // The quit prompt's tween fades from the default 1 to 0 over two seconds. It starts
        // disabled, and the stub tween only advances while enabled, so it waits for a script to
        // play it.
        rp.LABEL_MAIN_MENU_QUIT = hidden(label("QuitPrompt", rp.HUD_MAIN_MENU).gameObject).AddComponent<TweenAlpha>();
        rp.LABEL_MAIN_MENU_QUIT.to = 0;
        rp.LABEL_MAIN_MENU_QUIT.duration = 2;
        rp.LABEL_MAIN_MENU_QUIT.enabled = false;
        // With the default font size of 20 the label's glyphs are 10 wide, so the seven link
        // glyphs cover x from −200 up to −130 at y −900 ± 10. Driver.click's hit point is the
        // label's own position, which is glyph 0 and inside the link.
        label("PrivacyLink", rp.HUD_MAIN_MENU, "[url=https://example.com/privacy]Privacy[/url] and terms", -200, -900).gameObject.AddComponent<OpenUrlOnClick>();

        rp.HUD_CONFIRM_DIALOG = hidden(obj("HUD_ConfirmDialog", ui));
        rp.LABEL_CONFIRM_TIP = label("ConfirmTip", rp.HUD_CONFIRM_DIALOG, "Are you sure?");
        buttons(rp.HUD_CONFIRM_DIALOG, hud, "ConfirmYes", "onConfirmButtonClick", "ConfirmNo", "onCancelButtonClick");

        rp.HUD_PAUSE_MENU = hidden(obj("HUD_PauseMenu", ui));
        buttons(rp.HUD_PAUSE_MENU, hud, "Resume", "onPauseMenuResumeGameButtonClick", "PauseMainMenu", "onPauseMenuMainMenuButtonClick",
            "PauseReset", "onPauseMenuResetGameButtonClick");
        UIToggle bgm = obj("BGMToggle", rp.HUD_PAUSE_MENU).AddComponent<UIToggle>();
        // Each toggle passes itself as the argument, so the handler can read isChecked, which the
        // stub flips before running onChange (it starts true, so the first click reports false).
        bgm.onChange.Add(new EventDelegate(hud, "BGMCheckboxUpdate", bgm));
        UIToggle sfx = obj("SFXToggle", rp.HUD_PAUSE_MENU).AddComponent<UIToggle>();
        sfx.onChange.Add(new EventDelegate(hud, "SFXCheckboxUpdate", sfx));

        // These helpers add to s_hidden too, so they must run before Objects2Deactivate is set at
        // the end of entry().
        levelSelection(rp, hud, ui);
        play(rp, hud, ui);
        panels(hud, ui);

        AudioPlayer player = manager<AudioPlayer>("AudioPlayer");
        // Starts with no named clip and does not play on awake; BGMClips and BGMVolumes each hold
        // one entry.
        player.BGMSource = audio(player.gameObject, "", false);
        player.BGMSource.loop = true;
        player.BGMClips = new List<AudioClip> { new AudioClip { name = "bgm_level_selection" } };
        player.BGMVolumes = new List<float> { 0.8f };
        manager<WWWMgr>("WWWMgr");
        manager<SplashManager>("SplashManager");
        manager<TakeScreenshot>("TakeScreenshot");

        // Assigned last, so it holds every object that went through hidden() during this entry().
        deactivate.Objects2Deactivate = s_hidden;
    }

    static void levelSelection(ResidentPrefabs rp, HUDListener hud, GameObject ui)
    {
        rp.HUD_LEVEL_SELECTION = hidden(obj("HUD_LevelSelection", ui));
        rp.LEVEL_SELECT_TITLE = label("LevelSelectTitle", rp.HUD_LEVEL_SELECTION);
        rp.LEVEL_SELECT_LABEL_MORE_GAMES = label("MoreGamesLabel", rp.HUD_LEVEL_SELECTION);
        buttons(rp.HUD_LEVEL_SELECTION, hud, "MoreGamesButton", "onLevelSelectMoreGames", "WatchVideo", "onLevelSelectWatchVideo");
        rp.LEVEL_SELECTION_BG = obj("LevelSelectionBG", rp.HUD_LEVEL_SELECTION);
        rp.LEVEL_SELECTION_SV = obj("LevelSelectionSV", rp.HUD_LEVEL_SELECTION);
        rp.LEVEL_SELECTION_GRID = obj("LevelGrid", rp.LEVEL_SELECTION_SV).AddComponent<UIGrid>();
        // The grid and its scroll view share one object; Driver.drag climbs from a dragged object
        // up its parents to the first UIScrollView, so a drag below the grid moves the grid
        // itself.
        rp.LEVEL_SELECTION_GRID.gameObject.AddComponent<UIScrollView>();

        GameObject item = Engine.template("LevelSelListItem");
        LevelSelListItem levels = item.AddComponent<LevelSelListItem>();
        levels.Buttons = new List<UIButton>();
        // Sixteen buttons, Level1 to Level16, each calling the matching onClick1 to onClick16 on
        // the item's LevelSelListItem with no arguments.
        for (int i = 1; i <= 16; i++) levels.Buttons.Add(button("Level" + i, item, levels, "onClick" + i));
        rp.LEVEL_SELECTION_LEVEL_SEL_PREFAB = item;

        MoreGamesManager more = manager<MoreGamesManager>("MoreGamesManager");
        more.MoreGamesRoot = hidden(obj("MoreGames", rp.HUD_LEVEL_SELECTION));
        button("CloseMoreGames", more.MoreGamesRoot, more, "closeMoreGames");
        more.MoreGamesSV = obj("MoreGamesSV", more.MoreGamesRoot).AddComponent<UIScrollView>();
        more.MoreGamesGrid = obj("MoreGamesGrid", more.MoreGamesSV.gameObject).AddComponent<UIGrid>();
        // Textures, IOSUrls and AndroidUrls are each given two entries.
        more.Textures = new List<Texture> { placeholder("more_game1"), placeholder("more_game2") };
        more.IOSUrls = new List<string> { "https://example.com/appstore/game1", "https://example.com/appstore/game2" };
        more.AndroidUrls = new List<string> { "https://example.com/android/game1", "https://example.com/android/game2" };
        GameObject game = Engine.template("MoreGamesListItem");
        MoreGamesListItem gameItem = game.AddComponent<MoreGamesListItem>();
        gameItem.Game = texture("Game", game);
        gameItem.Desc = label("Desc", game);
        // These delegates target the template's own MoreGamesListItem.
        buttons(game, gameItem, "AppStore", "onClickAppstore", "GooglePlay", "onClickAndroid");
        more.MoreGamesListItemPrefab = game;
    }

    static void play(ResidentPrefabs rp, HUDListener hud, GameObject ui)
    {
        rp.HUD_PLAY = hidden(obj("HUD_Play", ui));
        // All six play buttons call the shared HUD listener, not the metronome.
        buttons(rp.HUD_PLAY, hud, "PauseButton", "onPauseButtonClicked", "HelpButton", "onHelpButtonClicked",
            "LeftButton", "onLeftButtonClicked", "RightButton", "onRightButtonClicked", "QuitButton", "onQuitButtonClicked",
            "ReviveButton", "onWatchAdsToRevive");
        rp.LABEL_PLAY_HOW_TO_PLAY = label("HowToPlay", rp.HUD_PLAY);
        hidden(rp.LABEL_PLAY_HOW_TO_PLAY.gameObject);
        // Like the start label, this gets a UIButton with no collider; its label object is hidden
        // through hidden() a line earlier.
        rp.LABEL_PLAY_HOW_TO_PLAY.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(hud, "onClickHowToPlayMask"));

        MetronomeManager mm = manager<MetronomeManager>("MetronomeManager");
        WaveHeartbeatManager heart = manager<WaveHeartbeatManager>("WaveHeartbeatManager");
        mm.MetronomeRoot = rp.HUD_PLAY;
        mm.BPMCamera = Driver.camera;
        mm.WaveButton = button("WaveButton", rp.HUD_PLAY, hud, "onWaveButtonClick");
        // Both wave buttons run the same handler; the heartbeat manager gets their objects, not
        // their buttons.
        mm.WaveButtonGreen = button("WaveButtonGreen", rp.HUD_PLAY, hud, "onWaveButtonClick");
        heart.ButtonWave = mm.WaveButton.gameObject;
        heart.ButtonWaveGreen = mm.WaveButtonGreen.gameObject;
        mm.BPMLabel = label("BPMLabel", rp.HUD_PLAY);
        mm.MeterLabel = label("MeterLabel", rp.HUD_PLAY);
        mm.MainControlPanel = obj("MainControlPanel", rp.HUD_PLAY).transform;
        mm.SVMask = obj("SVMask", rp.HUD_PLAY);
        mm.BPMMask = obj("BPMMask", rp.HUD_PLAY);
        mm.MeterList = obj("MeterList", rp.HUD_PLAY).AddComponent<UIPopupList>();
        // The popup gets a copy of MeterNames, so changing its items leaves MeterNames alone.
        mm.MeterList.items = new List<string>(mm.MeterNames);
        // Set while onChange is still empty, so this runs no handler; UIPopupList.Start reports
        // "4/4" once after the delegate below has been added.
        mm.MeterList.value = "4/4";
        mm.MeterList.onChange.Add(new EventDelegate(mm, "onMeterListValueChange"));

        // enableBPMSettings turns the ruler's grandparent and the name column's parent on and off.
        GameObject settings = obj("BPMSettings", rp.HUD_PLAY, -400, 0);
        mm.BPMSVRoot = hidden(obj("BPMRuler", obj("BPMPanel", settings)));
        mm.BPMMiddleLayer = obj("BPMMiddleLayer", mm.BPMSVRoot, 0, MIDDLE_LAYER).transform;
        // Worked example: child 20 sits at y 10 and child 21 at y −10 in ruler space, with the
        // indicator at 0 between them, until the grid is scrolled.
        mm.BPMSVGrid = obj("BPMGrid", mm.BPMMiddleLayer.gameObject, 0, RULER_START).AddComponent<UIGrid>();
        mm.BPMSVGrid.arrangement = UIGrid.Arrangement.Vertical;
        mm.BPMSVGrid.cellHeight = RULER_CELL;
        // The scroll view is on the grid itself, so MoveRelative shifts every marker at once, and
        // ResetPosition returns the grid to the y 410 it held when first moved.
        mm.BPMSVGrid.gameObject.AddComponent<UIScrollView>();
        mm.BPMIndicator = obj("BPMIndicator", mm.BPMSVRoot, 0, INDICATOR).transform;
        GameObject marker = Engine.template("BPMMarkerListItem");
        BPMMarkerListItem markerItem = marker.AddComponent<BPMMarkerListItem>();
        // The collider is one cell high, so the colliders of neighbouring markers meet without
        // overlapping.
        marker.AddComponent<BoxCollider>().size = new Vector3(200, RULER_CELL, 1);
        markerItem.MarkerShort = texture("Short", marker).gameObject;
        markerItem.MarkerMedium = texture("Medium", marker).gameObject;
        markerItem.MarkerLong = texture("Long", marker).gameObject;
        markerItem.Number = label("Number", marker);
        mm.BPMMarkerListItemPrefab = marker.transform;

        mm.BPMNameSVRoot = hidden(obj("BPMNameColumn", obj("BPMNamePanel", settings)));
        mm.BPMNameSVGrid = obj("BPMNameGrid", mm.BPMNameSVRoot).AddComponent<UIGrid>();
        mm.BPMNameSVGrid.arrangement = UIGrid.Arrangement.Vertical;
        mm.BPMNameSVGrid.cellHeight = NAME_CELL;
        // Its own scroll view, separate from the ruler's, sits on the name grid at the column's
        // origin.
        mm.BPMNameSVGrid.gameObject.AddComponent<UIScrollView>();
        GameObject name = Engine.template("BPMNameListItem");
        BPMNameListItem nameItem = name.AddComponent<BPMNameListItem>();
        nameItem.Name = label("Name", name);
        nameItem.Focus = obj("Focus", name);
        // FocusName is a child of Focus, so switching Focus on or off shows or hides it.
        nameItem.FocusName = label("FocusName", nameItem.Focus);
        mm.BPMNameListItemPrefab = name.transform;

        // Pools: waves spread from the wave button; clicks despawn themselves.
        SpawnPool waves = obj("Waves", ui).AddComponent<SpawnPool>();
        waves.poolName = "Waves";
        GameObject wave = Engine.template("Wave");
        wave.AddComponent<UISprite>().spriteName = "wave";
        WaveAnimation waveAnimation = wave.AddComponent<WaveAnimation>();
        waveAnimation.tweenAlpha = wave.AddComponent<TweenAlpha>();
        waveAnimation.tweenAlpha.to = 0;
        // The wave fades from the default alpha of 1 to 0 and, separately, grows to 2.5 times its
        // size, each over the default second; the fade's end calls onAlphaFadeComplete.
        waveAnimation.tweenAlpha.onFinished.Add(new EventDelegate(waveAnimation, "onAlphaFadeComplete"));
        waveAnimation.tweenScale = wave.AddComponent<TweenScale>();
        waveAnimation.tweenScale.to = new Vector3(2.5f, 2.5f, 1);
        rp.PrefabWave = wave.transform;
        SpawnPool clicks = obj("PlaySFX", ui).AddComponent<SpawnPool>();
        // Click sounds find this pool by this string: AutoDespawnOnTime.PoolName in click() must
        // match it.
        clicks.poolName = "PlaySFX";
        mm.SfxWeakPrefab = click("SfxWeak", "click_weak");
        mm.SfxStrongPrefab = click("SfxStrong", "click_strong");

        MeterSettingsManager meters = manager<MeterSettingsManager>("MeterSettingsManager");
        meters.Root = hidden(obj("MeterSettings", rp.HUD_PLAY));
        meters.MeterTag = button("MeterTag", rp.HUD_PLAY, meters, "onShowPanel").gameObject;
        meters.CloseButton = button("MeterClose", meters.Root, meters, "onClickCloseButton").gameObject;
        // The meter panel sits 520 below the hidden settings root; the MeterTag that opens it
        // lives on HUD_PLAY itself, so it shows with the play screen.
        meters.Panel = obj("MeterPanel", meters.Root, 0, -520).transform;
        meters.LabelMeters = new List<UILabel>();
        meters.MetersSelectedMark = new List<GameObject>();
        // One MeterButton object per meter name, named "Meter" plus the meter. LabelMeters and
        // MetersSelectedMark are filled in the same loop, so index i in both refers to the same
        // meter.
        foreach (string meter in mm.MeterNames)
        {
            GameObject go = obj("Meter" + meter, meters.Panel.gameObject);
            MeterButton mb = go.AddComponent<MeterButton>();
            mb.Number = label("Number", go);
            mb.Selected = obj("Selected", go);
            // The click passes this meter's own Number label, which starts with empty text, to
            // onClickMeter.
            go.AddComponent<UIButton>().onClick.Add(new EventDelegate(meters, "onClickMeter", mb.Number));
            meters.LabelMeters.Add(mb.Number);
            meters.MetersSelectedMark.Add(mb.Selected);
        }
        // DataStatisticsManager is created inline as the button's target.
        button("Statistics", rp.HUD_PLAY, manager<DataStatisticsManager>("DataStatisticsManager"), "showTestWindow");
    }

    static Transform click(string name, string clip)
    {
        // A template whose sound plays on awake and which is handed back to the "PlaySFX" pool by
        // AutoDespawnOnTime.
        GameObject go = Engine.template(name);
        audio(go, clip, true);
        go.AddComponent<AutoDespawnOnTime>().PoolName = "PlaySFX";
        return go.transform;
    }

    static void panels(HUDListener hud, GameObject ui)
    {
        FTEManager fte = manager<FTEManager>("FTEManager");
        fte.Root = hidden(obj("FTE", ui));
        fte.Textures = new List<GameObject>();
        // Four pages, FTEPage1 to FTEPage4, showing textures tutorial1 to tutorial4.
        for (int i = 1; i <= 4; i++) fte.Textures.Add(texture("FTEPage" + i, fte.Root, placeholder("tutorial" + i)).gameObject);
        button("FTEOk", fte.Root, fte, "onClickOk");

        UpgradeManager upgrade = manager<UpgradeManager>("UpgradeManager");
        upgrade.Root = hidden(obj("UpgradeTip", ui));
        upgrade.LabelTip = label("UpgradeTipLabel", upgrade.Root);
        buttons(upgrade.Root, hud, "UpgradeButton", "onClickUpgrade", "UpgradeCancel", "onClickCancelUpgrade");

        LocaleManager locale = manager<LocaleManager>("LocaleManager");
        HelpManager help = manager<HelpManager>("HelpManager");
        help.QRCode = placeholder("qr");
        // The help panel is open on start, as the subscription page is; its OK closes it.
        help.PromotionRoot = obj("Promotion", ui);
        // The page shows the same Texture2D object that help.QRCode holds.
        texture("QRCode", help.PromotionRoot, help.QRCode);
        locale.HELP_BRIEF = label("HelpBrief", help.PromotionRoot);
        locale.HELP_SAVE_TO_ALBUM = label("HelpSaveQRLabel", help.PromotionRoot);
        help.TermsRoot = obj("Terms", ui);
        buttons(help.PromotionRoot, help, "HelpCopy", "onClickCopy", "HelpSaveQR", "onClickQR", "HelpOk", "onClickOK");
        button("TutorialButton", ui, help, "onClickHelp");

        // The subscription page is open on start; its close button dismisses it.
        IAPManager iap = manager<IAPManager>("IAPManager");
        iap.PromoteRoot = obj("Promote", ui);
        iap.PromoteForegroundRoot = obj("PromoteForeground", iap.PromoteRoot);
        iap.PromoteUpperPattern = obj("PromoteUpperPattern", iap.PromoteRoot);
        GameObject page = iap.PromoteForegroundRoot;
        locale.IAP_TITLE = label("IAPTitle", page);
        locale.IAP_SUB_TITLE = label("IAPSubTitle", page);
        locale.IAP_BUTTON_WEEKLY_BRIEF = label("IAPWeeklyBrief", page);
        // Each price label is a child of its button's object.
        locale.IAP_BUTTON_WEEKLY = label("IAPWeekly", button("SubscribeWeek", page, iap, "onClickPromoteSubscribeWeek").gameObject);
        locale.IAP_BUTTON_MONTHLY_BRIEF = label("IAPMonthlyBrief", page);
        locale.IAP_BUTTON_MONTHLY = label("IAPMonthly", button("SubscribeMonth", page, iap, "onClickPromoteSubscribeMonth").gameObject);
        locale.IAP_BUTTON_RESTORE_PURCHASE = label("IAPRestore", button("RestorePurchase", page, iap, "onClickRestorePurchase").gameObject);
        locale.IAP_BRIEF = label("IAPBrief", page);
        button("PromoteClose", page, iap, "onClickPromoteClose");

        PromptDialogManager prompt = manager<PromptDialogManager>("PromptDialogManager");
        prompt.ActivityIndicator = hidden(obj("ActivityIndicator", ui));
        prompt.HoldonRoot = hidden(obj("Holdon", ui));
        // A tap on the dialog closes it and opens the next queued prompt.
        prompt.PromptDialogObject = hidden(button("PromptDialog", ui, prompt, "closePromptDialog").gameObject);
        prompt.PromptText = label("PromptText", prompt.PromptDialogObject);
        // The three prompt buttons and the prompt text are children of the dialog, so hiding the
        // dialog hides them too.
        prompt.LeftButtonObject = button("PromptLeft", prompt.PromptDialogObject, prompt, "onClickLeftButton").gameObject;
        prompt.MiddleButtonObject = button("PromptMiddle", prompt.PromptDialogObject, prompt, "onClickMiddleButton").gameObject;
        prompt.RightButtonObject = button("PromptRight", prompt.PromptDialogObject, prompt, "onClickRightButton").gameObject;
        prompt.LeftButtonText = label("PromptLeftText", prompt.LeftButtonObject);
        prompt.MiddleButtonText = label("PromptMiddleText", prompt.MiddleButtonObject);
        prompt.RightButtonText = label("PromptRightText", prompt.RightButtonObject);
        prompt.ImmediateMessageRoot = hidden(obj("ImmediateMessage", ui));
        prompt.ImmediateMessageText = label("ImmediateMessageText", prompt.ImmediateMessageRoot);
        prompt.ImmediateMessageMark = obj("ImmediateMessageMark", prompt.ImmediateMessageRoot).AddComponent<UISprite>();
    }
}
