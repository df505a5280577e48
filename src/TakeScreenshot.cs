/*
 * On each F1 press, saves a screenshot under the first numbered PNG name not already on disk. It
 * then builds the platform's directory plus that name in imagePath.
 */
using UnityEngine;
using System.IO;

public class TakeScreenshot : MonoBehaviour
{
    int screenshotCount;
    string imagePath;

    void Update()
    {
        if (Input.GetKeyDown("f1"))
        {
            string filename;
            // The counter is kept across presses and existing names are skipped, so each capture
            // takes the next free number and earlier files stay in place.
            while (true)
            {
                screenshotCount++;
                filename = "screenshot" + screenshotCount + ".png";
                if (File.Exists(filename))
                {
                    continue;
                }

                ScreenCapture.CaptureScreenshot(filename);
                break;
            }

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)//for mobiles
            {
                imagePath = Application.persistentDataPath + "/";
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer)//for windows
            {
                imagePath = Application.dataPath + "/";
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)//for the editor
            {
                imagePath = Application.dataPath + "/";
                // In the editor dataPath ends in "/Assets", so removing that segment leaves the
                // project folder.
                imagePath = imagePath.Replace("/Assets", "");//remove Assets folder
            }
            imagePath += filename;
        }
    }
}
