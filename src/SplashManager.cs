/*
 * Chooses and loads a splash image. It picks the size whose width-to-height ratio is closest to
 * the screen's and combines it with a splash index kept in PlayerPrefs. The first time it runs,
 * the index is set to 1, saved, and reported to analytics. The texture is then loaded from the
 * Resources folder under Splash/.
 */
using UnityEngine;
using Umeng;

public class SplashManager : MonoBehaviour
{
	static string[] SplashSizeStr = { "1080_2016", "1080_2160", "1080_2280", "1242_2688", "1536_2048" };
	static float[] SplashSizeRatio = { 0.5357f, 0.5f, 0.4737f, 0.4621f, 0.75f };

    //单例
    private static SplashManager s_singleton;

    //加载开屏图片
    public Texture2D loadSplash(out int splashIndex)
    {
        // For example, a 1080x1920 screen gives 0.5625. The nearest entry is 0.5357, a gap of
        // 0.0268, so index 0 ("1080_2016") is chosen.
        float curRatio = 1.0f * Screen.width / Screen.height;
		int ratioIdx = 0;
		float minGap = 10f;
		// The search runs from the last entry down. Because of the strict less-than, a tie in gap
		// keeps the higher index. The starting gap of 10 means the first entry checked is always
		// taken.
		for (int i = SplashSizeRatio.Length - 1; 0 <= i; i--) {
			if (Mathf.Abs (SplashSizeRatio [i] - curRatio) <= Mathf.Epsilon) {
				ratioIdx = i;
				break;
			} else {
				if (Mathf.Abs (SplashSizeRatio [i] - curRatio) < minGap) {
					ratioIdx = i;
					minGap = Mathf.Abs (SplashSizeRatio [i] - curRatio);
				}
			}
		}

		splashIndex = PlayerPrefs.GetInt(GameDataCenter.PLAYERPREFS_SPLASH, 0);
		// A stored value of 0 means no splash has been recorded yet.
		if (splashIndex == 0)
		{
			splashIndex = 1;
			if (Application.platform == RuntimePlatform.Android) {
				Analytics.Event (GameDataCenter.ANALYTICS_EVENT_USE_SPLASH + splashIndex);
			}
			if (GameDataCenter.ENABLE_UMENG_IOS && Application.platform == RuntimePlatform.IPhonePlayer) {
				Analytics.Event (GameDataCenter.ANALYTICS_EVENT_USE_SPLASH + splashIndex);
			}
			PlayerPrefs.SetInt(GameDataCenter.PLAYERPREFS_SPLASH, splashIndex);
		}

		// For example, index 1 with ratio index 0 gives "splash1_1080_2016".
		string splashName = "splash" + splashIndex + "_" + SplashSizeStr [ratioIdx];

        return Resources.Load("Splash/" + splashName) as Texture2D;
    }

    //获取单例
    public static SplashManager getInstance()
    {
        return s_singleton;
    }

    //初始化
    void Awake()
    {
        s_singleton = this;
    }
}
