/*
 * Persistent singleton that fetches the promotion catalogue. Init stores the project code and
 * channel and sends a GET request carrying the code, the upper-case language suffix and the
 * channel. A network or HTTP error retries up to 3 times. A successful reply is split on '|' into
 * AppInfo records. CheckRequestStatus is true only after a parse that produced at least one
 * record, which is what PromoteAppCanvas waits on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class PromoteAppManager : MonoBehaviour {
    /// <summary>
    /// Set by the latest Awake; Manager is null until a PromoteAppManager has woken.
    /// </summary>
    private static PromoteAppManager _manager;

    private string projectCode;
    private string projectChannel;
    /// <summary>
    /// Init does not reset this; only RegetPromoteInfo does.
    /// </summary>
    private int reconnectCount = 0;
    public List<AppInfo> appInfoList = new List<AppInfo>();

    private bool isRequestSucceed = false;

    public static PromoteAppManager Manager {
        get {
            return _manager;
        }
    }

    void Awake() {
        _manager = this;
        DontDestroyOnLoad(this.gameObject);
    }

    // Start is called before the first frame update
    void Start() {

    }


    // Update is called once per frame
    void Update() {

    }

    public void Init(string projectCodeString, string projectChannelString) {
        this.projectCode = projectCodeString;
        this.projectChannel = projectChannelString;

        StartCoroutine(GetPromoteInfo());
    }

    /// <summary>
    /// Stops a request still under way and empties the list first, so CheckRequestStatus is false
    /// until the new reply has been parsed.
    /// </summary>
    public void RegetPromoteInfo() {
        StopAllCoroutines();
        appInfoList.Clear();
        reconnectCount = 0;
        isRequestSucceed = false;
        StartCoroutine(GetPromoteInfo());
    }

    public bool CheckRequestStatus() {
        if (isRequestSucceed && appInfoList.Count > 0) {
            return true;
        } else {
            return false;
        }
    }

    IEnumerator GetPromoteInfo() {
        string appParam = "CODE=" + projectCode;
        // Example: suffix "en" sends LANG=EN.
        string langParam = "&LANG=" + LanguageKit.getResSuffix().ToUpper();
        string chanParam = "&CHANNEL=" + projectChannel;
        string url = "http://catalog.example/?" + appParam + langParam + chanParam;

        Debug.Log(url);
        UnityWebRequest webRequest = UnityWebRequest.Get(url);
        yield return webRequest.SendWebRequest();

        if (webRequest.isHttpError || webRequest.isNetworkError) {
            Debug.Log("Request Error : " + webRequest.error);
            if (reconnectCount < 3) {
                reconnectCount++;
                StartCoroutine(GetPromoteInfo());
            }
        } else {
            Debug.Log("Request Successed");
            ParseWebString(webRequest.downloadHandler.text);
        }
        webRequest.Dispose();
    }

    /// <summary>
    /// Each record starts with its field count N, including the count token itself. The first loop
    /// hops from index 0 by N, so "6|a|b|c|d|e|6|..." gives lengths [6,6].
    /// </summary>
    private void ParseWebString(string webString) {
        List<int> appInfoLengthList = new List<int>();
        string[] splitStrings = webString.Split('|');
        int param = 0;
        int appInfoStart = 0, nextAppInfoStart = 0;
        for (int i = 0; i < splitStrings.Length; i++) {
            // A token at the expected position that is not an integer ends the hopping, so no
            // later records are found. An empty reply yields no records.
            if (i == nextAppInfoStart && int.TryParse(splitStrings[i], out param)) {
                nextAppInfoStart += param;
                appInfoLengthList.Add(param);
            }
        }

        int appInfoEnd = 0;
        for (int index = 0; index < appInfoLengthList.Count; index++) {
            appInfoEnd += appInfoLengthList[index];
            AppInfo app = new AppInfo();
            // Visits the N-1 tokens after the count; for the second record of length 6, i runs
            // 7..11.
            for (int i = appInfoEnd - appInfoLengthList[index] + 1; i < appInfoEnd; i++) {
                // i % N picks the field: 7 % 6 = 1 gives projectID, through 11 % 6 = 5 giving
                // description. This holds when each record's start index is a multiple of its own
                // N, as when all records share one length.
                var diff = i % appInfoLengthList[index];
                switch (diff) {
                    case 1: {
                            app.projectID = splitStrings[i];
                        }
                        break;
                    case 2: {
                            app.storeLink = splitStrings[i];
                        }
                        break;
                    case 3: {
                            app.iconLink = splitStrings[i];
                        }
                        break;
                    case 4: {
                            app.projectName = splitStrings[i];
                        }
                        break;
                    case 5: {
                            app.description = splitStrings[i];
                        }
                        break;
                }
            }
            appInfoList.Add(app);
        }

        // Set even when nothing was parsed; CheckRequestStatus also needs a non-empty list.
        isRequestSucceed = true;
    }
}
