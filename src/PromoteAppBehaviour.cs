using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;

public class PromoteAppBehaviour : MonoBehaviour {
    public Image icon;
    public Text title;

    private AppInfo appInfo;
    private Sprite placeholder;
    /// <summary>
    /// Static, so every instance adds to and cleans the same list.
    /// </summary>
    private static List<string> files;

    /// <summary>
    /// Never reset, so this object retries failed downloads at most 3 times over its whole life.
    /// </summary>
    private int reconnectCount = 0;

    // Start is called before the first frame update
    void Start() {
        if (!Directory.Exists(Application.persistentDataPath + "/ImageCache/")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/ImageCache/");
        }
    }

    // Update is called once per frame
    void Update() {

    }

    public void SetAppBehaviour(AppInfo app) {
        appInfo = app;

        title.text = appInfo.projectName;
        // The icon URL is a fixed catalogue host plus the iconLink field.
        SetAsyncImage("http://catalog.example/" + appInfo.iconLink, icon);
    }

    public void AppDidClick() {
        Application.OpenURL(appInfo.storeLink);
    }

    public void SetAsyncImage(string url, Image image) {
        // The cache file name is the decimal hash code; e.g. a hash of -12345 checks
        // ".../ImageCache/-12345".
        if (!File.Exists(path + url.GetHashCode())) {
            if (files != null) {
                files.Add(url.GetHashCode().ToString());
            } else {
                files = new List<string>();
                files.Add(url.GetHashCode().ToString());
            }
            StartCoroutine(DownloadImage(url, image));
        } else {
            StartCoroutine(LoadLocalImage(url, image));
        }
    }

    /**
     * 展示异步加载过程
     */
    IEnumerator DownloadImage(string url, Image image) {
        Debug.Log("downloading new image:" + path + url.GetHashCode());
        UnityWebRequest webRequest = new UnityWebRequest(url);
        DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
        webRequest.downloadHandler = texDl;
        yield return webRequest.SendWebRequest();

        if (webRequest.isHttpError || webRequest.isNetworkError) {
            Debug.Log("Request Error : " + webRequest.error);
            // Trace: failures raise the count 0→1→2→3, each starting a new request. The fourth
            // failure stops, leaving the image's current sprite in place.
            if (reconnectCount < 3) {
                reconnectCount++;
                StartCoroutine(DownloadImage(url, image));
            }
        } else {
            Debug.Log("Download Successed");
            Texture2D webTexture = texDl.texture;

            // Pivot at the centre; the local path below uses bottom-left and also resizes the
            // image.
            Sprite webSprite = Sprite.Create(webTexture, new Rect(0, 0, webTexture.width, webTexture.height), new Vector2(0.5f, 0.5f));
            image.sprite = webSprite;
        }
        webRequest.Dispose();
    }

    /**
     * 展示异步加载过程
     */
    IEnumerator LoadLocalImage(string url, Image image) {
        UnityWebRequest webRequest = new UnityWebRequest("file:///" + path + url.GetHashCode());
        DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
        webRequest.downloadHandler = texDl;
        yield return webRequest.SendWebRequest();

        Texture2D webTexture = texDl.texture;

        Sprite webSprite = Sprite.Create(webTexture, new Rect(0, 0, webTexture.width, webTexture.height), new Vector2(0.0f, 0.0f));
        image.sprite = webSprite;
        // Resizes the Image to the texture's pixel size.
        image.SetNativeSize();
        webRequest.Dispose();
    }

    public string path {
        get {
            return Application.persistentDataPath + "/ImageCache/";
        }
    }

    public void OnDisable() {

    }

    public void OnDestroy() {
        CleanFiles();
    }

    public void CleanFiles() {
        if (files != null && files.Count > 0) {
            // Walks backwards so RemoveAt does not shift entries still to be visited.
            for (int i = files.Count - 1; i >= 0; i--) {
                // An entry is deleted and removed only when no directory has that name; other
                // entries stay in the list.
                if (!Directory.Exists(path + files[i])) {
                    File.Delete(path + files[i]);
                    files.RemoveAt(i);
                }
            }
        }
    }
}
