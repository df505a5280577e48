/*
 * A per-scene MonoBehaviour singleton that initialises Locale and starts analytics with the
 * channel name picked by GameDataCenter.UPGRADE_CHANNEL. It also carries loading state between
 * scenes. A caller such as HUDListener stores the engine being left and the scene index to load
 * next with setLoadingContext, then loads SCENE_LOADING. The loading code reads NextScene2Load,
 * LastSceneEngine and LoadingLatencyTime back through getInstance.
 */
using UnityEngine;

public class Global : MonoBehaviour {
    // Reference to fonts in game.

    // ===================================================================
    // UI Fonts      UIFonts 引用引用预制路径/UIFonts/ 下的ui字库 
    // ==================================================================
    public UIFont GLOBAL_FONT;

    public Font FONT_CH;
    public Font FONT_EN;


    // Scene definition.
    public const int SCENE_ENTRY = 0;
    /// <summary>
    /// These are scene indices passed to Application.LoadLevelAdditive. For example, SCENE_LOADING
    /// is 6.
    /// </summary>
    public const int SCENE_LOGO = 1;
    public const int SCENE_MAIN_MENU = 2;
    public const int SCENE_PLAY = 3;
    public const int SCENE_STAGE_CLEAR = 4;
    public const int SCENE_LEVEL_SELECTION = 5;
    public const int SCENE_LOADING = 6;

    // GLOBAL SWITCHES FOR DEBUG
    public static bool USE_DATA_ANALYSIS = true;
    public static bool TRACK_PAYMENT = true;

    public int Level{ get; set; }

    // Previous and next scene state.
    private int m_nextScene2Load = SCENE_LOGO;
    /// <summary>
    /// Until setLoadingContext runs, NextScene2Load returns SCENE_LOGO (1) and LastSceneEngine
    /// returns null.
    /// </summary>
    private SceneEngine m_lastSceneEngine = null;

    // Loading.
    private float m_loadingLatencyTime = DEFAULT_LOADING_LATENCY;
    /// <summary>
    /// The latency defaults to one second and can be overridden through LoadingLatencyTime.
    /// </summary>
    private const float DEFAULT_LOADING_LATENCY = 1.0f;

    private static Global s_singleton;

    //----------------------------------------------------------------------
    // Inherited.
    //----------------------------------------------------------------------

    void Awake()
    {
        // getInstance returns null until an Awake has run, and a later Global's Awake replaces the
        // reference.
        s_singleton = this;

        Locale.init();
            
        // UPGRADE_CHANNEL must index within ANDROID_CHANNEL_NAMES, or this throws before analytics
        // start.
        var channel = GameDataCenter.ANDROID_CHANNEL_NAMES[(int)GameDataCenter.UPGRADE_CHANNEL];
        // Android always starts analytics. iOS starts it only when ENABLE_UMENG_IOS is true, and
        // other platforms never do.
        if (Application.platform == RuntimePlatform.Android)
        {
            Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_ANDROID_APP_KEY", channel);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer && GameDataCenter.ENABLE_UMENG_IOS)
        {
            Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_IOS_APP_KEY", channel);
        }

    }


    // Use this for initialization.
    void Start()
    {
    }

    //----------------------------------------------------------------------
    // Helper function.
    //----------------------------------------------------------------------

    public static Global getInstance()
    {
        return s_singleton;
    }

    //----------------------------------------------------------------------
    // Loading.
    //----------------------------------------------------------------------

    public void setLoadingContext(SceneEngine lastSceneEngine, int nextScene2Load)
    {
        m_lastSceneEngine = lastSceneEngine;
        m_nextScene2Load = nextScene2Load;
    }

    public int NextScene2Load
    {
        get
        {
            return m_nextScene2Load;
        }
    }

    public SceneEngine LastSceneEngine
    {
        get
        {
            return m_lastSceneEngine;
        }
    }

    public float LoadingLatencyTime
    {
        get
        {
            return m_loadingLatencyTime;
        }
        set
        {
            m_loadingLatencyTime = value;
        }
    }
}
