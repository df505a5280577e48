/*
 * Handles the app's two subscription products through Unity IAP on Apple's store. It registers the
 * products, starts purchases and restores, checks the app receipt, and shows or hides a promotion
 * panel. Awake reads the saved subscription kind and expiry from PlayerPrefs and registers the
 * singleton, and Start sends the product list to UnityPurchasing. OnInitialized then stores the
 * controller and extensions that purchases, restores and receipt refreshes use. A finished
 * purchase goes through ProcessPurchase, which checks the product's subscription info and then the
 * local receipt, while failures arrive in OnPurchaseFailed. m_subscription, m_expireTime and
 * m_needToRenew are shared by these paths and written back to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Both IDs are registered as subscription products in Start; the receipt and purchase checks
    /// compare against the weekly ID and treat any other product ID as the monthly plan.
    /// </summary>
    private static string PRODUCT_ID_SUBSCRIPTION_WEEKLY = "com.ixvania.metronome.subscriptionweek.nonautorenew";
    private static string PRODUCT_ID_SUBSCRIPTION_MONTHLY = "com.ixvania.metronome.subscriptionmonth.nonautorenew";

    // Serialize Field
    public GameObject PromoteRoot;
    public GameObject PromoteForegroundRoot;
    public GameObject PromoteUpperPattern;
    /// <summary>
    /// Text summary of the last validated receipt, rebuilt by validateReceipt; a receipt entry
    /// whose purchase date is after today replaces the summary with that entry's own fields.
    /// </summary>
    private string m_debugReceiptStrings;

    // Private Field
    private IStoreController m_controller;
    private IExtensionProvider m_extensions;
    private IAppleExtensions m_appleExtensions;
    /// <summary>
    /// Loaded from PlayerPrefs in Start, zeroed whenever the promotion opens or closes, and saved
    /// by onSerializeTimer.
    /// </summary>
    private float m_timer = 0.0f;
    private Subscription m_subscription;
    /// <summary>
    /// Expiry of the current subscription in local time; when nothing was saved, Awake defaults it
    /// to the moment of loading, so canShowIAP sees it as already passed afterwards.
    /// </summary>
    private DateTime m_expireTime;
    /// <summary>
    /// Set by validateReceipt: true unless some receipt entry is still inside its two-minute
    /// window; when it is true after validation, the promotion is opened.
    /// </summary>
    private bool m_needToRenew;


    // Public Field
    public bool IAPIsReady { get; set; }

    // Debug
    private readonly float AppearanceTime = 180.0f * 100;
    /// <summary>
    /// Stored in PlayerPrefs as its int value (None 0, Weekly 1, Monthly 2), so reordering the
    /// members would change the meaning of saved data.
    /// </summary>
    private enum Subscription
    {
        None,
        Weekly,
        Monthly
    }

    public void tryOpenPromotion(bool refreshReceiptIfSubscribed)
    {
    }

    /// <summary>
    /// Returns true only for users with no subscription. For a subscriber it returns false. If
    /// asked to, and DateTime.Now is past m_expireTime, it also starts a remote receipt refresh,
    /// whose result is handled asynchronously in refreshReceiptFromRemote.
    /// </summary>
    private bool canShowIAP(bool refreshReceiptIfSubscribed)
    {
        // 非订阅用户
        if (m_subscription == Subscription.None)
        {
            return true;
        }
        // 订阅期限已结束
        if (refreshReceiptIfSubscribed && DateTime.Compare(DateTime.Now, m_expireTime) > 0)
        {
            refreshReceiptFromRemote();
        }
        return false;
    }

    /// <summary>
    /// Reads the app receipt through a fresh ConfigurationBuilder's IAppleConfiguration. A null or
    /// empty receipt triggers a remote refresh and still returns true. A receipt that fails
    /// validation resets the saved subscription to None and returns false. A valid one opens the
    /// promotion when validateReceipt left m_needToRenew set.
    /// </summary>
    private bool verifyReceiptFromLocal()
    {
        IAppleConfiguration appleConfiguration = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()).Configure<IAppleConfiguration>();
        if (appleConfiguration.appReceipt == null || appleConfiguration.appReceipt == System.String.Empty)
        {
            refreshReceiptFromRemote();
        }
        else
        {
            if (!validateReceipt(appleConfiguration.appReceipt))
            {
                PromptDialogManager.getInstance().openAlert("001 " + Locale.getString("VALIDATE_RECEIPT_FAILED"));
                m_subscription = Subscription.None;
                PlayerPrefs.SetInt(GameDataCenter.PLAYERPREFS_SUBSCRIPTION, 0);
                return false;
            }
            else
            {
                if (m_needToRenew)
                {
                    doOpenPromotion();
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Asks the Apple extension to fetch a new receipt and requires m_extensions from
    /// OnInitialized. The m_isRefreshingReceipt flag drops calls made while a request is pending.
    /// It is cleared in both callbacks, so a failed request does not block later ones.
    /// </summary>
    public void refreshReceiptFromRemote()
    {
        if (m_isRefreshingReceipt)
        {
            return;
        }
        m_isRefreshingReceipt = true;

        m_extensions.GetExtension<IAppleExtensions>().RefreshAppReceipt((receipt) =>
        {
            m_isRefreshingReceipt = false;
            if (!validateReceipt(receipt))
            {
                PromptDialogManager.getInstance().openAlert("002 " + Locale.getString("VALIDATE_RECEIPT_FAILED"));
                m_subscription = Subscription.None;
                PlayerPrefs.SetInt(GameDataCenter.PLAYERPREFS_SUBSCRIPTION, 0);
            }
            // This runs whether or not validation succeeded, so a rejected receipt can still open
            // the promotion.
            if (m_needToRenew)
            {
                doOpenPromotion();
            }
        }, () => {
            m_isRefreshingReceipt = false;
            PromptDialogManager.getInstance().openAlert(Locale.getString("VALIDATE_RECEIPT_REQUEST_FAILED"));
        });

    }

    private bool m_isRefreshingReceipt;

    /// <summary>
    /// On platforms other than iPhone it returns true without touching any state. On iPhone it
    /// decodes the base64 receipt and validates it with AppleValidator against AppleTangle data; an
    /// IAPSecurityException makes it return false.
    /// </summary>
    private bool validateReceipt(string inputreceipt)
    {
        bool isValid = true;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            try
            {
                var result = System.Convert.FromBase64String(inputreceipt);

                var receipt = new AppleValidator(AppleTangle.Data()).Validate(result);

                m_debugReceiptStrings = receipt.bundleID + " ";
                m_debugReceiptStrings += receipt.receiptCreationDate.ToLocalTime() + " ";
                m_debugReceiptStrings += receipt.expirationDate.ToLocalTime() + " ";

                // Starts as true and is cleared only by an entry still inside its window, so a
                // receipt with no such entry asks for renewal; m_subscription is not lowered here
                // when nothing matches.
                m_needToRenew = true;
                foreach (AppleInAppPurchaseReceipt unit in receipt.inAppPurchaseReceipts)
                {
                    Debug.Log(unit.originalTransactionIdentifier);
                    Debug.Log(unit.productID);
                    if (DateTime.Compare(unit.purchaseDate.ToLocalTime(), DateTime.Today.ToLocalTime()) > 0)
                    {
                        m_debugReceiptStrings = "CancellationDate: " + unit.cancellationDate.ToLocalTime();
                        m_debugReceiptStrings += "\nIsFreeTrial: " + unit.isFreeTrial;
                        m_debugReceiptStrings += "\nIsIntroductoryPricePeriod: " + unit.isIntroductoryPricePeriod;
                        m_debugReceiptStrings += "\nOriginalPurchaseDate" + unit.originalPurchaseDate.ToLocalTime();
                        m_debugReceiptStrings += "\nOriginalTransactionIdentifier: " + unit.originalTransactionIdentifier;
                        m_debugReceiptStrings += "\nProductID: " + unit.productID;
                        m_debugReceiptStrings += "\nProductType: " + unit.productType;
                        m_debugReceiptStrings += "\nPurchaseDate: " + unit.purchaseDate.ToLocalTime();
                        m_debugReceiptStrings += "\nQuantity: " + unit.quantity;
                        m_debugReceiptStrings += "\nSubscriptionExpirationDate: " + unit.subscriptionExpirationDate.ToLocalTime();
                        m_debugReceiptStrings += "\nTransactionID: " + unit.transactionID;
                    }
                    // An entry counts as active for two minutes after its purchase time. For
                    // example, bought at 10:00:00 and checked at 10:01:30, the limit of 10:02:00
                    // is later than now, so the plan is set and 10:02:00 is saved as the expiry;
                    // checked at 10:03:00, the entry is skipped. When several entries match, the
                    // last one in the list wins.
                    DateTime twoMinutesAfterPurchaseDate = unit.purchaseDate.ToLocalTime();
                    twoMinutesAfterPurchaseDate += new TimeSpan(0, 2, 0);
                    
                    if (DateTime.Compare(twoMinutesAfterPurchaseDate, DateTime.Now) > 0)
                    {
                        if (unit.productID == PRODUCT_ID_SUBSCRIPTION_WEEKLY)
                        {
                            m_subscription = Subscription.Weekly;
                        }
                        else
                        {
                            m_subscription = Subscription.Monthly;
                        }
                        m_needToRenew = false;
                        m_expireTime = twoMinutesAfterPurchaseDate;
                        // Saved at once so the expiry survives a restart; Awake reads it back with
                        // Utils.getLocalDateTime.
                        PlayerPrefs.SetString(GameDataCenter.PLAYERPREFS_SUBSCRIPTION_EXPIRE_TIME, Utils.getTimeSpanFromLocal(m_expireTime));
                    }
                }
            }

            // Invalid receipt, wrong key or rejected by Apple Store.
            catch (IAPSecurityException)
            {
                isValid = false;
            }
        }
        return isValid;
    }

    /// <summary>
    /// Shows all three promotion objects and restarts m_timer; onClickPromoteClose and
    /// ProcessPurchase hide the same three.
    /// </summary>
    private void doOpenPromotion()
    {
        PromoteRoot.SetActive(true);
        PromoteForegroundRoot.SetActive(true);
        PromoteUpperPattern.SetActive(true);
        m_timer = 0.0f;
    }

    // Event Funcs

    public void onClickPromoteClose()
    {
        PromoteRoot.SetActive(false);
        PromoteForegroundRoot.SetActive(false);
        PromoteUpperPattern.SetActive(false);
        m_timer = 0.0f;
    }

    /// <summary>
    /// Restores past transactions through the Apple extension; the activity indicator opened here
    /// is closed in the callback whatever the result, and only a false result shows an error.
    /// </summary>
    public void onClickRestorePurchase()
    {
        if (!IAPIsReady)
        {
            PromptDialogManager.getInstance().openImmediateMessageDialog(Locale.getString("IAP_NOT_INITIALIZED"), PromptDialogManager.ImmediateMessageMode.ERROR);
        }
        else
        {
            PromptDialogManager.getInstance().openActivityIndicator();
            m_extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
            {
                if (!result)
                {
                    PromptDialogManager.getInstance().openImmediateMessageDialog(Locale.getString("PURCHASE_RESTORE_FAILED"), PromptDialogManager.ImmediateMessageMode.ERROR);
                }
                PromptDialogManager.getInstance().closeActivityIndicator();
            });
        }
    }

    /// <summary>
    /// Starts a weekly purchase; the activity indicator stays up until ProcessPurchase or
    /// OnPurchaseFailed closes it.
    /// </summary>
    public void onClickPromoteSubscribeWeek()
    {
        if (!IAPIsReady)
        {
            PromptDialogManager.getInstance().openImmediateMessageDialog(Locale.getString("IAP_NOT_INITIALIZED"), PromptDialogManager.ImmediateMessageMode.ERROR);
        }
        else
        {
            PromptDialogManager.getInstance().openActivityIndicator();
            m_controller.InitiatePurchase(PRODUCT_ID_SUBSCRIPTION_WEEKLY);
        }
    }

    /// <summary>
    /// Same flow as the weekly button, for the monthly product.
    /// </summary>
    public void onClickPromoteSubscribeMonth()
    {
        if (!IAPIsReady)
        {
            PromptDialogManager.getInstance().openImmediateMessageDialog(Locale.getString("IAP_NOT_INITIALIZED"), PromptDialogManager.ImmediateMessageMode.ERROR);
        }
        else
        {            
            PromptDialogManager.getInstance().openActivityIndicator();
            m_controller.InitiatePurchase(PRODUCT_ID_SUBSCRIPTION_MONTHLY);
        }
    }

    // MonoBehaviour Funcs
    public void Start()
    {
        // Cleared here and set only in OnInitialized, so the click handlers refuse purchases until
        // the store has answered.
        IAPIsReady = false;
        m_timer = PlayerPrefs.GetFloat(GameDataCenter.PLAYERPREFS_IAP_SHOWUP_TIMER, 0.0f);

        // The store answers through this listener: OnInitialized or OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Both products are declared as subscriptions, which verifyUserSubscription needs in order
        // to read SubscriptionInfo from a purchased product.
        builder.AddProduct(PRODUCT_ID_SUBSCRIPTION_WEEKLY, ProductType.Subscription);
        builder.AddProduct(PRODUCT_ID_SUBSCRIPTION_MONTHLY, ProductType.Subscription);
        UnityPurchasing.Initialize(this, builder);
    }

    public void Update()
    {

    }

    // IStoreListener Funcs
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_controller = controller;
        m_extensions = extensions;
        m_appleExtensions = extensions.GetExtension<IAppleExtensions>();

        IAPIsReady = true;

        // Only users saved as subscribed have their local receipt checked at startup, and only
        // when GameDataCenter enables it.
        if (GameDataCenter.ENABLE_VERIFY_LOCAL_RECEIPT_ON_IAP_INIT)
        {
            if (m_subscription != Subscription.None)
            {
                verifyReceiptFromLocal();
            }
        }
    }

    /// <summary>
    /// Called by Unity IAP for each completed purchase. It hides the promotion and the indicator,
    /// reports the subscription-info check, then re-checks the whole app receipt. It always returns
    /// Complete, so the store treats the transaction as finished even when the checks fail.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        
        PromoteRoot.SetActive(false);
        PromoteForegroundRoot.SetActive(false);
        PromoteUpperPattern.SetActive(false);
        PromptDialogManager.getInstance().closeActivityIndicator();
        if (verifyUserSubscription(e.purchasedProduct))
        {
            PromptDialogManager.getInstance().openImmediateMessageDialog(Locale.getString("PURCHASE_SUCCEEDED"), PromptDialogManager.ImmediateMessageMode.SUCCESSFUL);
        }
        else
        {
            PromptDialogManager.getInstance().openAlert("003 " + Locale.getString("VALIDATE_RECEIPT_FAILED"));
        }
        verifyReceiptFromLocal();
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Looks up the intro-price JSON by the product's store-specific ID, using null when the
    /// dictionary or key is missing, and builds a SubscriptionManager. A purchase is accepted only
    /// when both auto-renew and expiry report Result.Unsupported; otherwise an alert names the
    /// reason.
    /// </summary>
    private bool verifyUserSubscription(Product product)
    {
        Dictionary<string, string> dic = m_extensions.GetExtension<IAppleExtensions>().GetIntroductoryPriceDictionary();
        string intro_json = (dic == null || !dic.ContainsKey(product.definition.storeSpecificId)) ? null : dic[product.definition.storeSpecificId];
        SubscriptionManager p = new SubscriptionManager(product, intro_json);
        bool isValid = false;
        try
        {
            SubscriptionInfo info = p.getSubscriptionInfo();
            if (info.isAutoRenewing() == Result.Unsupported)
            {
                if (info.isExpired() == Result.Unsupported)
                {
                    if (info.getProductId() == PRODUCT_ID_SUBSCRIPTION_WEEKLY)
                    {
                        m_subscription = Subscription.Weekly;
                    }
                    else
                    {
                        m_subscription = Subscription.Monthly;
                    }
                    isValid = true;
                }
                else
                {
                    PromptDialogManager.getInstance().openAlert(Locale.getString("PURCHASE_FAIL_REASON_EXPIRED"));
                }
            }
            else
            {
                PromptDialogManager.getInstance().openAlert(Locale.getString("PURCHASE_FAIL_REASON_AUTO_RENEW"));
            }
            // Written even on rejection, when the previous m_subscription value is saved again;
            // the exception path skips this save and returns false.
            PlayerPrefs.SetInt(GameDataCenter.PLAYERPREFS_SUBSCRIPTION, (int)m_subscription);
        }
        catch (StoreSubscriptionInfoNotSupportedException e)
        {
            PromptDialogManager.getInstance().openImmediateMessageDialog(e.Message, PromptDialogManager.ImmediateMessageMode.ERROR);
        }
        return isValid;
    }

    //Singleton Interface
    public static IAPManager getInstance()
    {
        // Returns the instance set in Awake; it is null before any Awake has run, and the last
        // instance to wake replaces earlier ones.
        return s_singleton;
    }

    private static IAPManager s_singleton;

    public void onSerializeTimer()
    {
        // Called by onEnterBackground after the subscription state is saved.
        PlayerPrefs.SetFloat(GameDataCenter.PLAYERPREFS_IAP_SHOWUP_TIMER, m_timer);
    }

    public void onEnterBackground()
    {
        PlayerPrefs.SetInt(GameDataCenter.PLAYERPREFS_SUBSCRIPTION, (int)m_subscription);
        PlayerPrefs.SetString(GameDataCenter.PLAYERPREFS_SUBSCRIPTION_EXPIRE_TIME, Utils.getTimeSpanFromLocal(m_expireTime));
        onSerializeTimer();
    }

    private void Awake()
    {
        s_singleton = this;
        m_subscription = (Subscription)PlayerPrefs.GetInt(GameDataCenter.PLAYERPREFS_SUBSCRIPTION, 0);
        // When no expiry was saved, the current time is formatted and parsed back as the default.
        m_expireTime = Utils.getLocalDateTime(PlayerPrefs.GetString(GameDataCenter.PLAYERPREFS_SUBSCRIPTION_EXPIRE_TIME, Utils.getTimeSpanFromLocal(DateTime.Now)));
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Reasons not matched below keep this unknown key; IAPIsReady stays false, so purchase
        // buttons keep showing the not-initialized error.
        string key = "INIT_IAP_FAIL_REASON_UNKNOWN";

        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                key = "INIT_IAP_FAIL_REASON_APP_NOT_KNOWN";
                break;
            case InitializationFailureReason.NoProductsAvailable:
                key = "INIT_IAP_FAIL_REASON_NO_PRODUCTS_AVAILABLE";
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                key = "INIT_IAP_FAIL_REASON_PURCHASING_UNAVAILABLE";
                break;
        }

        PromptDialogManager.getInstance().openImmediateMessageDialog(Locale.getString(key), PromptDialogManager.ImmediateMessageMode.ERROR);
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        PromptDialogManager.getInstance().closeActivityIndicator();

        string key = "PURCHASE_FAIL_REASON_UNKNOWN";

        // Special Case Handler
        if (p == PurchaseFailureReason.DuplicateTransaction)
        {
            // A duplicate transaction only closes the promotion and returns before any error
            // dialog.
            onClickPromoteClose();
            return;
        }

        // Reasons not listed fall back to the unknown key set above.
        switch (p)
        {
            case PurchaseFailureReason.PurchasingUnavailable:
                key = "PURCHASE_FAIL_REASON_PURCHASING_UNAVAILABLE";
                break;
            case PurchaseFailureReason.ProductUnavailable:
                key = "PURCHASE_FAIL_REASON_PRODUCT_UNAVAILABLE";
                break;
            case PurchaseFailureReason.SignatureInvalid:
                key = "PURCHASE_FAIL_REASON_SIGNATURE_INVALID";
                break;
            case PurchaseFailureReason.UserCancelled:
                key = "PURCHASE_FAIL_REASON_USER_CANCELLED";
                break;
            case PurchaseFailureReason.PaymentDeclined:
                key = "PURCHASE_FAIL_REASON_PAYMENT_DECLINED";
                break;
        }

        PromptDialogManager.getInstance().openImmediateMessageDialog(Locale.getString(key), PromptDialogManager.ImmediateMessageMode.ERROR);
    }
}
