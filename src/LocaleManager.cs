/*
 * Fills the subscription-page and help-page labels with localized text from Locale once in Start,
 * and exposes the instance through a singleton set in Awake. Every label field must be assigned in
 * the scene, because Start writes to each one without a null check.
 */
using UnityEngine;
using AdvancedInputFieldPlugin;

public class LocaleManager : MonoBehaviour {

    public UILabel IAP_TITLE;
    public UILabel IAP_SUB_TITLE;
    public UILabel IAP_BUTTON_WEEKLY_BRIEF;
    public UILabel IAP_BUTTON_WEEKLY;
    public UILabel IAP_BUTTON_MONTHLY_BRIEF;
    public UILabel IAP_BUTTON_MONTHLY;
    public UILabel IAP_BUTTON_RESTORE_PURCHASE;
    public UILabel IAP_BRIEF;
    public UILabel HELP_SAVE_TO_ALBUM;
    public UILabel HELP_BRIEF;

    // Use this for initialization
    void Start () {

        IAP_TITLE.text = Locale.getString("SUBSCRIPTION_TITLE");
        IAP_SUB_TITLE.text = Locale.getString("SUBSCRIPTION_SUB_TITLE");
        IAP_BUTTON_WEEKLY_BRIEF.text = Locale.getString("SUBSCRIPTION_WEEK_INTRO");
        IAP_BUTTON_WEEKLY.text = Locale.getString("SUBSCRIPTION_BUTTON_TEXT");
        IAP_BUTTON_MONTHLY_BRIEF.text = Locale.getString("SUBSCRIPTION_MONTH_INTRO");
        // The weekly and monthly buttons share one caption key; only their brief lines differ.
        IAP_BUTTON_MONTHLY.text = Locale.getString("SUBSCRIPTION_BUTTON_TEXT");
        IAP_BUTTON_RESTORE_PURCHASE.text = Locale.getString("SUBSCRIPTION_RESTORE_PURCHASE");
        IAP_BRIEF.text = Locale.getString("SUBSCRIPTION_DESC");

        HELP_SAVE_TO_ALBUM.text = Locale.getString("PROMOTE_PAGE_SAVE_QR");
        HELP_BRIEF.text = Locale.getString("PROMOTE_PAGE_BRIEF");
	
	}

    //Singleton Interface
    public static LocaleManager getInstance()
    {
        // Returns the instance set in Awake, or null before it has run.
        return s_singleton;
    }

    private static LocaleManager s_singleton;

    private void Awake()
    {
        s_singleton = this;
    }

}
