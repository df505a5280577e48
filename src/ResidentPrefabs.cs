/*
 * Holds scene references to prefabs, HUD roots and labels that other scripts look up through a
 * static instance instead of finding them themselves. Awake stores the instance, so getInstance
 * returns null until this component has awoken. Callers switch screens by calling SetActive on
 * these objects. The loading scene shows and hides HUD_LOADING, and the more-games screen turns
 * the level selection scroll view and background back on.
 */
using UnityEngine;

public class ResidentPrefabs : MonoBehaviour {

	//Global static variable and function
	private static ResidentPrefabs s_instance;
	/// <summary>
	/// If more than one instance wakes, the one that wakes last replaces the earlier ones.
	/// </summary>
	void Awake()
	{
		s_instance = this;
	}
	public static ResidentPrefabs getInstance()
	{
		return s_instance;
	}

	//Prefabs
	public Transform PrefabWave;
	public Transform PrefabWaveGreen;
	
	

	// HUD_LOADING
	public GameObject HUD_LOADING;

	//HUD_LOGO
	public GameObject HUD_LOGO;

	// HUD_CONFIRM_DIALOG
	public GameObject HUD_CONFIRM_DIALOG;
	
	
	//HUD_CONTINUE_MENU
	public GameObject HUD_CONTINUE_MENU;
	
	
	//HUD_TABLE
	public GameObject HUD_TABLE;
	
	

	//Main Menu
	public GameObject HUD_MAIN_MENU;
	public UILabel    HUD_MAIN_MENU_COPYRIGHT;
	public UILabel    HUD_MAIN_MENU_VERSION;
	public GameObject HUD_MAIN_MENU_ENTRY;
	public UILabel    LABEL_MAIN_MENU_START;
	public TweenAlpha LABEL_MAIN_MENU_QUIT;
	public GameObject HUD_MAIN_MENU_TEXT_BG;
	public UITexture  HUD_MAIN_MENU_BG_TEXTURE;
	
	
	
	//Level Selection
	public GameObject HUD_LEVEL_SELECTION;
	public UILabel LEVEL_SELECT_LABEL_MORE_GAMES;
	/// <summary>
	/// MoreGamesManager.closeMoreGames turns this object and LEVEL_SELECTION_BG back on when the
	/// more-games screen closes.
	/// </summary>
	public GameObject LEVEL_SELECTION_SV;
	public GameObject LEVEL_SELECTION_BG;
	public UIGrid     LEVEL_SELECTION_GRID;
	public GameObject LEVEL_SELECTION_LEVEL_SEL_PREFAB;
	public UILabel    LEVEL_SELECT_TITLE;
	
	
	

	//Play
	public GameObject HUD_PLAY;
	public GameObject HUD_PLAY_R_BUTTON;
	public GameObject HUD_PLAY_REVIVE_BUTTON;
	public GameObject HUD_PLAY_QUIT_BUTTON;
	public UILabel    PLAY_TIME;
	public UILabel    PLAY_PROMPT;
	public UILabel    PLAY_CASH;
	public UILabel    LABEL_PLAY_RESULT_BUTTON;
	public UILabel    LABEL_PLAY_DEBUG;
	
	public UILabel    LABEL_PLAY_RESULT_LEVEL;
	public UILabel    LABEL_PLAY_RESULT_SCORE_TITLE;
	public UILabel    LABEL_PLAY_RESULT_SCORE;
	public UILabel    LABEL_PLAY_RESULT_TIME_TITLE;
	public UILabel    LABEL_PLAY_RESULT_TIME;
	public UILabel    LABEL_PLAY_REVIVE_BUTTON;
	
	public Transform  HUD_PLAY_RESULT;
	
	public UILabel    LABEL_PLAY_LEVEL_INFO;
	public UILabel    LABEL_PLAY_HOW_TO_PLAY;
	public UILabel    LABEL_PLAY_WRONG_MARK_TIPS;
	public UILabel    LABEL_PLAY_FLAGS;

	
	//HUD_PAUSE_MENU
	public GameObject HUD_PAUSE_MENU;
	public UILabel    PAUSE_MENU_RESUME;
	public UILabel    PAUSE_MENU_QUIT;

	
	//Confirm dialog
	public UILabel LABEL_CONFIRM_TIP;
	public UILabel LABEL_CONFIRM_YES;
	public UILabel LABEL_CONFIRM_NO;
	
}
