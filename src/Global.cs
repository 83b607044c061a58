using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Global static class
/// </summary>
public static class Global
{
    /// <summary>
    /// Instantiates a prefab under the game object "parent"   
    /// RectTransform version
    /// </summary>
    /// <param name="prefab">prefab to be instantiated</param>
    /// <param name="parent">parent of the new prefab in game object hirarchy</param>
    /// <returns>instantiated prefab as a GameObject</returns>
    public static GameObject InstantiatePrefab(GameObject prefab, Transform parent)
    {
        GameObject gameObject = GameObject.Instantiate(prefab);
        // false keeps the prefab's local layout under the new parent instead of its world
        // position. Scale and position are then reset to sit at the parent's origin.
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localPosition = Vector3.zero;

        return gameObject;
    }

    public static IEnumerator ShareImage()
    {
        string fileFath = Application.persistentDataPath + "/MyImage.png";
        // The screen is read once the current frame has rendered, and saved before the file is
        // checked below, so the image attached is this frame's.
        yield return new WaitForEndOfFrame();
        File.WriteAllBytes(fileFath, ScreenCapture.CaptureScreenshotAsTexture().EncodeToPNG());

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        intentObject.Call("setType", "image/*");
        intentObject.Call("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Media Sharing subject");
        intentObject.Call("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Media Sharing title");
        intentObject.Call("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Media Sharing Android Demo");

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", fileFath);
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

        bool fileExist = fileObject.Call<bool>("exists");
        Debug.Log("File exist : " + fileExist);

        if (fileExist)
        {
            intentObject.Call("putExtra", intentClass.GetStatic<AndroidJavaObject>("EXTRA_STREAM"), uriObject);
        }

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentactivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentactivity.Call("startActivity", intentObject);
    }
}
