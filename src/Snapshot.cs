/*
 * Saves screenshots as PNG or JPG into a Snapshots folder under the game's data path. A key press
 * or TakeShot only sets a flag; the capture itself runs in OnRenderObject. It reads the full
 * screen, encodes it and writes it under the first unused numbered file name.
 */
using UnityEngine;
using System.IO;

public class Snapshot : MonoBehaviour {

    [Tooltip("檔案名稱\n檔案會存在[遊戲資料夾/Snapshots/檔名_編號]")]
    public string fileName = "Snapshot";
    [Tooltip("檔案編號開始數字\n001,002...")]
    public int startIndex;
    [Tooltip("觸發快照的按鍵")]
    public KeyCode key = KeyCode.F12;
    [Tooltip("副檔名:  .png 或 .jpg")]
    public Format format;
    /// <summary>
    /// Set by the key or TakeShot and cleared after one capture.
    /// </summary>
    bool ready;
    string path;
    public enum Format {PNG, JPG };


    public void TakeShot()
    {
        ready = true;
    }


    void Shot()
    {
        path = Application.dataPath + "/Snapshots/";
        Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
        // Copies the full screen area from the active render target into the texture.
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenshot.Apply();
        byte[] byteArray = new byte[0];
        switch (format)
        {
            case Format.PNG:
                byteArray = screenshot.EncodeToPNG();
                break;
            case Format.JPG:
                byteArray = screenshot.EncodeToJPG();
                break;
        }
        Destroy(screenshot);

        // Creates the folder first when it does not exist.
        if (Directory.Exists(path))
        {
            File.WriteAllBytes(path + fileName + Subfix() + GetFormat(), byteArray);
        }
        else
        {
            Directory.CreateDirectory(path);
            File.WriteAllBytes(path + fileName + Subfix() + GetFormat(), byteArray);
        }
    }

    string Subfix()
    {
        // Counts up from startIndex to the first free name; with _000 and _001 present, the result
        // is "_002".
        int i = startIndex;
        while (true)
        {
            if (File.Exists(path + fileName + "_" + i.ToString("000") + GetFormat()))
            {
                i++;
                continue;
            }
            else
            {
                return ("_" + i.ToString("000"));
            }
        }

    }

    string GetFormat()
    {
        if (format == Format.PNG)
            return ".png";
        else
            return ".jpg";
    }


    void OnRenderObject()
    {
        // Captures at most once per render callback, then clears the flag.
        if (ready)
        {
            Shot();
            ready = false;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(key))
        {
            ready = true;
        }
    }

}
