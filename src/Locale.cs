/*
 * Picks English or Chinese from the device language, loads the matching string table from
 * Resources, and sets the shared global font to match. init must run before getString, since the
 * string table stays null until then.
 */
using UnityEngine;

public class Locale
{
    public static SystemLanguage Language;

    static LocalStrings s_strings;

    public static string getLanguageCode()
    {
        // Only Chinese and ChineseSimplified map to "cn"; ChineseTraditional and every other
        // language fall back to "en".
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            return "cn";
        }
        return "en";
    }

    public static string getString(string key)
    {
        return s_strings.LoadStr(key);
    }

    public static void init()
    {
        TextAsset txtAsset;
        if (getLanguageCode() == "cn")
        {
            // The "cn" code loads the asset named "ch", so the code and the asset name differ.
            txtAsset = loadTextFromResources("Locale/ch");
            Global.getInstance().GLOBAL_FONT.dynamicFont = Global.getInstance().FONT_CH;
        }
        else
        {
            txtAsset = loadTextFromResources("Locale/en");
            Global.getInstance().GLOBAL_FONT.dynamicFont = Global.getInstance().FONT_EN;
        }

        s_strings = new LocalStrings();
        s_strings.Init(txtAsset.bytes);
    }

    public static TextAsset loadTextFromResources(string name)
    {
        // Yields null when no TextAsset exists at that path, because the as cast fails quietly.
        return Resources.Load(name, typeof(TextAsset)) as TextAsset;
    }
}
