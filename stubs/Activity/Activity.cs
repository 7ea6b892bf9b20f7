// Stand-in for the Android activity that AdsManager calls through AndroidJavaClass: ads, analytics, billing, share,
// store and remote switches. Every call is printed and recorded; the answers reach the game as messages to the
// object "AdsManager" on the next frame. Billing answers unpaid: only a test's own MarkPaid call changes that.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Activity {
    public static List<string> calls = new List<string>();
    public static Dictionary<string, string> settings = new Dictionary<string, string>();
    static HashSet<int> paid = new HashSet<int>();

    /// <summary>Forgets the calls and paid products and reads the settings file again.</summary>
    public static void Reset() {
        calls.Clear();
        paid.Clear();
        settings.Clear();
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Activity", "activity.settings"))) {
            int eq = line.IndexOf('=');
            if (!line.StartsWith("#") && eq > 0) settings[line.Substring(0, eq)] = line.Substring(eq + 1);
        }
    }

    public static void MarkPaid(int id) { paid.Add(id); }

    public static object Call(string method, object[] args) {
        string call = method;
        foreach (object a in args) call += " " + a;
        calls.Add(call);
        Engine.Print("host: " + call);
        switch (method) {
            case "getSDKSwitch":
                return settings.GetValueOrDefault((string)args[0]) == "true";
            case "getChannelName":
                return settings["channel"];
            case "getNoAdsLeftAmount":
                return float.Parse(settings["no_ads_amount"], CultureInfo.InvariantCulture);
            case "isShowNoAds":
                return true;
            case "hasRenderNative":
                return false;
            case "getProtocolURL":
                return settings["protocol_url"];
            case "showAdsJili":
                Answer("watchJiliSucc", null);
                break;
            case "gotoStore":
                Answer("rattingSucc", null);
                break;
            case "gamePreparedForRenderNative":
                Answer("SetAsyncImage", "file://" + Path.Combine(AppContext.BaseDirectory, "Activity", "native.png"));
                break;
            case "purchase":
                if (paid.Contains((int)args[0])) Answer("paySucc", args[0].ToString());
                else Answer("payFail", null);
                break;
            case "checkPay":
                foreach (int id in paid) Answer("checkPaySucc", id.ToString());
                break;
            case "useGiftCode":
                Engine.Print("host: the code service is not reached; code refused");
                break;
        }
        return null;
    }

    static void Answer(string method, object argument) {
        Engine.OnNextFrame(() => GameObject.Find("AdsManager").SendMessage(method, argument));
    }
}
