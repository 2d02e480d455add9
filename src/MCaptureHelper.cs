/*
 * A coroutine that grabs the whole screen as a PNG into a fixed camera folder, creating the folder
 * if needed, and passes the saved file name to a callback. It has to be run through StartCoroutine
 * so that its frame waits take effect.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public static class MCaptureHelper
{
    public static readonly String PICTUREPATH = "/mnt/sdcard/DCIM/Camera/";

    public static IEnumerator GetScreenCapture(Action<string, string> callback)
    {
        yield return new WaitForSeconds(0.1f);

        // If creating the folder fails, the error is only logged, and the coroutine still goes on
        // to capture and write the file.
        try
        {
            if (!Directory.Exists(PICTUREPATH))
            {
                Directory.CreateDirectory(PICTUREPATH);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.StackTrace);
        }

        // ReadPixels has to run after rendering of the frame has finished, which WaitForEndOfFrame
        // ensures; otherwise the capture may hold an incomplete image.
        yield return new WaitForEndOfFrame();

        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

        // The PNG bytes are taken from the uncompressed pixels before Compress runs. The texture
        // is destroyed once the bytes are held, so only the byte array is kept.
        byte[] byt = screenShot.EncodeToPNG();
        screenShot.Compress(true);
        screenShot.Apply();
        UnityEngine.Object.Destroy(screenShot);

        yield return new WaitForSeconds(0.1f);

        DateTime time = DateTime.Now;

        // Day, hour, minute and second take two digits each; a name already taken (a capture in the
        // same second) gets a count after them, so no earlier screenshot is overwritten.
        string FileName = String.Format("image{0:ddHHmmss}.png", time);
        string Path_save = Path.Combine(PICTUREPATH, FileName);
        for (int n = 1; File.Exists(Path_save); n++)
        {
            FileName = String.Format("image{0:ddHHmmss}_{1}.png", time, n);
            Path_save = Path.Combine(PICTUREPATH, FileName);
        }
        File.WriteAllBytes(Path_save, byt);

        if (!string.IsNullOrEmpty(FileName))
        {
            if (callback != null)
            {
                callback(FileName, null);
            }
            else
            {
                Debug.LogError("Action is null!");
            }
        }
        else
        {
            if (callback != null)
            {
                callback(FileName, "error");
            }
            else
            {
                Debug.LogError("Action is null!");
            }
        }
    }
}
