/*
 * Routes NGUI button and toggle events to the scene engines, the audio player, the upgrade prompt
 * and the resident HUD prefabs. The pause menu's reset and main-menu buttons share one confirm
 * dialog. Each records which action opened the dialog in m_confirmType, and onConfirmButtonClick
 * branches on that value. Awake registers the instance that getInstance returns.
 */
using UnityEngine;

public class HUDListener : MonoBehaviour
{
    public TweenAlpha FADEOUT_TWEENER;

    public enum ConfirmType
    {
        RESET_GAME = 0,
        GO_BACK_TO_MAIN_MENU = 1,
    }

    /// <summary>
    /// Stays RESET_GAME (0) if the dialog is confirmed before either pause-menu button has opened
    /// it.
    /// </summary>
    private ConfirmType m_confirmType;

    private static HUDListener s_singleton;

    public void onClickUpgrade()
    {
        // With the default channel of 2 this opens the third entry of UPGRADE_URLS.
        Application.OpenURL(GameDataCenter.UPGRADE_URLS[(int)GameDataCenter.UPGRADE_CHANNEL]);
    }

    public void onClickCancelUpgrade()
    {
        UpgradeManager.getInstance().Root.SetActive(false);
    }

    public void onClickScreen_Logo()
    {
        // Skip the logo screen fade out.
        SceneEngine_Logo.getInstance().onLogoFinishImmediately();
    }

    /// <summary>
    /// This is the end of the normal fade. onClickScreen_Logo takes the immediate path instead.
    /// </summary>
    public void onAlphaTweenComplete_Logo()
    {
        SceneEngine_Logo.getInstance().onLogoFinish();
    }

    /// <summary>
    /// The main menu, quick start and arcade buttons all lead to the same onClick.
    /// </summary>
    public void onButtonClick_MainMenu()
    {
        SceneEngine_MainMenu.getInstance().onClick();
    }
    public void onMainMenuQuickStartButtonClick()
    {
        SceneEngine_MainMenu.getInstance().onClick();
    }

    public void onMainMenuArcadeButtonClick()
    {
        SceneEngine_MainMenu.getInstance().onClick();
    }

    public void onMainMenuChallengeButtonClick()
    {
    }
   

    /// <summary>
    /// A checked toggle turns background music on and an unchecked one turns it off.
    /// SFXCheckboxUpdate does the same for sound effects.
    /// </summary>
    public void BGMCheckboxUpdate(UIToggle toggle)
    {
        if (toggle.isChecked)
        {
            AudioPlayer.getInstance().enableBGM();
        }
        else
        {
            AudioPlayer.getInstance().disableBGM();
        }
    }

    public void SFXCheckboxUpdate(UIToggle toggle)
    {
        if (toggle.isChecked)
        {
            AudioPlayer.getInstance().enableSFX();
        }
        else
        {
            AudioPlayer.getInstance().disableSFX();
        }
    }

    public void onPauseMenuMainMenuButtonClick()
    {
        ResidentPrefabs.getInstance().HUD_CONFIRM_DIALOG.SetActive(true);
        m_confirmType = ConfirmType.GO_BACK_TO_MAIN_MENU;
    }

    public void onPauseMenuResumeGameButtonClick()
    {
        // The time scale goes back to 1 before the pause menu is hidden.
        Time.timeScale = 1.0f;
        ResidentPrefabs.getInstance().HUD_PAUSE_MENU.SetActive(false);
    }

    public void onPauseMenuResetGameButtonClick()
    {
        ResidentPrefabs.getInstance().HUD_CONFIRM_DIALOG.SetActive(true);
        m_confirmType = ConfirmType.RESET_GAME;
    }

    public void onLevelSelectWatchVideo()
    {
    }

    public void onLevelSelectMoreGames()
    {
        // Both level-selection objects are hidden before the more-games view opens.
        ResidentPrefabs.getInstance().LEVEL_SELECTION_SV.SetActive(false);
        ResidentPrefabs.getInstance().LEVEL_SELECTION_BG.SetActive(false);
        MoreGamesManager.getInstance().openMoreGames();
    }

    public void onWaveButtonClick()
    {
        SceneEngine_Play.getInstance().onWaveButtonClicked();
    }

    public void onWatchAdsToRevive()
    {
    }

    public void onPauseButtonClicked()
    {
        SceneEngine_Play.getInstance().onPauseButtonClicked();
    }

    public void onHelpButtonClicked()
    {
        ResidentPrefabs.getInstance().LABEL_PLAY_HOW_TO_PLAY.gameObject.SetActive(true);
        ResidentPrefabs.getInstance().LABEL_PLAY_HOW_TO_PLAY.text = Locale.getString("HOW_TO_PLAY");
    }

    public void onLeftButtonClicked()
    {
        SceneEngine_Play.getInstance().onLButtonClicked();
    }

    public void onRightButtonClicked()
    {
        SceneEngine_Play.getInstance().onRButtonClicked();
    }

    public void onQuitButtonClicked()
    {
        SceneEngine_Play.getInstance().onQuitButtonClicked();
    }

    public void onClickHowToPlayMask()
    {
        ResidentPrefabs.getInstance().LABEL_PLAY_HOW_TO_PLAY.gameObject.SetActive(false);
    }

    /// <summary>
    /// Both overlays close first. A reset restores the time scale because the dialog is reached
    /// from the pause menu, then stores the play engine and scene as the loading context and loads
    /// the loading scene additively. Going back to the main menu reuses the left-button handler.
    /// </summary>
    public void onConfirmButtonClick()
    {
        ResidentPrefabs.getInstance().HUD_CONFIRM_DIALOG.SetActive(false);
        ResidentPrefabs.getInstance().HUD_PAUSE_MENU.SetActive(false);
        if (m_confirmType == ConfirmType.RESET_GAME)
        {
            // Reloads the metronome scene through the loading screen.
            Time.timeScale = 1.0f;
            Global.getInstance().setLoadingContext(SceneEngine_Play.getInstance(), Global.SCENE_PLAY);
            Application.LoadLevelAdditive(Global.SCENE_LOADING);
        }
        else
        {
            SceneEngine_Play.getInstance().onLButtonClicked();
        }
    }

    public void onCancelButtonClick()
    {
        ResidentPrefabs.getInstance().HUD_CONFIRM_DIALOG.SetActive(false);
    }

    void Awake()
    {
        s_singleton = this;
    }

    public static HUDListener getInstance()
    {
        return s_singleton;
    }
}
