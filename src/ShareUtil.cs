using System.IO;
using UnityEngine;
public class ShareUtil
{
    public static void shortVibrate()
    {
    }

    public static void copyTextToClipboard(string str)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            copy_text_android(str);
        }
        else
        {
            copy_text_ios(str);
        }
        PromptDialogManager.getInstance().openImmediateMessageDialog(Locale.getString("PROMOTE_PAGE_COPY_TO_CLIPBOARD"));
    }

    public static void saveImageToAlbum(Texture2D tex)
    {
        // Save image
        byte[] imgData = tex.EncodeToJPG();

        // # For Android
        string photoName = "ixvaniaqr.jpg";
        string path = get_img_path() + photoName;

#if !UNITY_EDITOR
        File.WriteAllBytes(path, imgData);
        save_img_android(path);
#endif  // !UNITY_EDITOR

        PromptDialogManager.getInstance().openImmediateMessageDialog(Locale.getString("PROMOTE_PAGE_QR_SAVED"));
    }

    static void copy_text_android(string str)
    {
        AndroidJavaObject clipboardTools = new AndroidJavaObject("com.ixvania.metronome.ClipboardTools");
        AndroidJavaObject player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject plugin = player.GetStatic<AndroidJavaObject>("currentActivity");
        if (plugin == null)
        {
            return;
        }

        clipboardTools.Call("copyTextToClipboard", plugin, str);
    }

    static void copy_text_ios(string str)
    {
        GUIUtility.systemCopyBuffer = str;
    }

    static void refresh_album()
    {
        AndroidJavaObject clipboardTools = new AndroidJavaObject("com.ixvania.metronome.ClipboardTools");
        AndroidJavaObject player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject plugin = player.GetStatic<AndroidJavaObject>("currentActivity");
        if (plugin == null)
        {
            return;
        }

        clipboardTools.Call("galleryScan", plugin);
    }

    static string get_img_path()
    {
        AndroidJavaObject clipboardTools = new AndroidJavaObject("com.ixvania.metronome.ClipboardTools");
        AndroidJavaObject player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject plugin = player.GetStatic<AndroidJavaObject>("currentActivity");
        if (plugin == null)
        {
            return Application.persistentDataPath + "/";
        }

        string path = clipboardTools.Call<string>("GetImagePathInAlbum");
        return path;
    }

    static void save_img_android(string srcpath)
    {
        AndroidJavaObject clipboardTools = new AndroidJavaObject("com.ixvania.metronome.ClipboardTools");
        AndroidJavaObject player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject plugin = player.GetStatic<AndroidJavaObject>("currentActivity");
        if (plugin == null)
        {
            return;
        }

        clipboardTools.Call("SaveImageToGallery", plugin, srcpath);
    }

    static void save_img_ios(byte[] data)
    {
    }
}
