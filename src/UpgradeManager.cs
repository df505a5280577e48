/*
 * Shows the upgrade prompt from a pipe-separated version response. The first field is put into the
 * localized tip. The remaining fields overwrite GameDataCenter.UPGRADE_URLS in order, and then
 * Root is shown.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    public GameObject Root;
    public UILabel LabelTip;

    //单例
    private static UpgradeManager s_singleton;

    public void onShowUpgradeTip(string response)
    {
        string[] strs = response.Split('|');

        LabelTip.text = string.Format(Locale.getString("UPGRADE_TIP"), strs[0]);
        // For "2.0|a|b", only the first two links are replaced. Fields beyond the array length are
        // ignored.
        for (int i = 0; i < strs.Length - 1 && i < GameDataCenter.UPGRADE_URLS.Length; i++)
        {
            GameDataCenter.UPGRADE_URLS[i] = strs[i + 1];
        }

        Root.SetActive(true);
    }

    //获取单例
    public static UpgradeManager getInstance()
    {
        return s_singleton;
    }

    //初始化
    void Awake()
    {
        s_singleton = this;
    }
}
