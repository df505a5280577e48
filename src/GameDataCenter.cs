/*
 * Holds the game's build switches, version strings, upgrade-channel tables, PlayerPrefs keys and
 * analytics event names as constants and statics. Other classes read them directly.
 * UPGRADE_CHANNEL selects an entry from both UPGRADE_URLS and ANDROID_CHANNEL_NAMES. The instance
 * returned by getInstance is created on the first call and reused afterwards.
 */
using UnityEngine;

public class GameDataCenter
{
    // SET TRUE TO ENABLE DEMO VERSION OR FALSE TO DISABLE.
    public const bool DEMO_VERSION = false;
    // SET TRUE TO ENABLE IAP OR FALSE TO DISABLE
    public const bool ENABLE_IAP = false;
    public const bool ENABLE_VERIFY_LOCAL_RECEIPT_ON_IAP_INIT = true;

    public const string GAME_COPYRIGHT = "(C)2017 CALRONOR Games. All Rights Reserved.";
    public const string GAME_VERSION = "1.0.0";

    public const string ANDROID_DISTRIBUTION_CHANNEL = "Googleplay"; // (推广渠道，统计使用。 具体渠道字段信息可查看 https://developer.umeng.com/docs/66632/detail/68200

    /// <summary>
    /// Each value's integer is used as an index into UPGRADE_URLS (by HUDListener.onClickUpgrade)
    /// and ANDROID_CHANNEL_NAMES (by Global.Awake). Both arrays must keep this order and at least
    /// this many entries.
    /// </summary>
    public enum UPGRADE_CHANNELS
    {
        ANDROID_YINGYONGBAO = 0,
        ANDROID_XIAOMI,
        ANDROID_HUAWEI,
        IOS_APPSTORE,
    }

    /// <summary>
    /// The version server's base address: METRONOME_API_URL when it is set, the product's server
    /// otherwise.
    /// </summary>
    public static readonly string API_URL = System.Environment.GetEnvironmentVariable("METRONOME_API_URL") ?? "http://203.0.113.10/metronome/";

    public static string[] UPGRADE_URLS = new string[] {
        "https://sj.qq.com/myapp/",
        "https://www.mi.com",
        "https://appstore.huawei.com/soft/list",
        "http://www.appstore.com"
    };

    public static string[] ANDROID_CHANNEL_NAMES = new string[] {
        "Yingyongbao",
        "Xiaomi",
        "Huawei",
        "AppStore"
    };

    /// <summary>
    /// ANDROID_HUAWEI is 2, so it picks the third URL and the third channel name.
    /// </summary>
    public static UPGRADE_CHANNELS UPGRADE_CHANNEL = UPGRADE_CHANNELS.ANDROID_HUAWEI;

    private static GameDataCenter s_singleton;

    /// <summary>
    /// The BPM key is written by BPMMarkerListItem whenever a tick is selected.
    /// </summary>
    public static string PLAYERPREFS_BPM = "bpm";
    public static string PLAYERPREFS_METER = "meterindex";
    public static string PLAYERPREFS_FTE = "fte";
    public static string PLAYERPREFS_SPLASH = "splash";
    public static string PLAYERPREFS_SUBSCRIPTION = "subscription";
    public static string PLAYERPREFS_SUBSCRIPTION_EXPIRE_TIME = "subscriptionexpiretime";
    public static string PLAYERPREFS_IAP_SHOWUP_TIMER = "iapshowuptimer";

    public static string ANALYTICS_EVENT_SET_METER = "setMeter";
    public static string ANALYTICS_EVENT_SET_BPM = "setBPM";
    public static string ANALYTICS_EVENT_USE_SPLASH = "useSplash";
    public static string ANALYTICS_EVENT_PLAYING_TIME = "playingTime";

    public static bool ENABLE_UMENG_IOS = false;
    public static bool ENABLE_VERSION_UPDATE_IOS = true;

	public GameDataCenter()
	{
	}

    public void update()
    {
    }

    public void saveData()
    {
    }

    public static GameDataCenter getInstance()
    {
        if (s_singleton == null)
        {
            s_singleton = new GameDataCenter();
        }

        return s_singleton;
    }
}
