/*
 * Connects the Unity game to the Android host activity and keeps the interstitial-ad timing. Most
 * static methods look up the UnityPlayer class, get its currentActivity and call a static Java
 * method by name, either passing a scene id or reading back a switch, price or string. Update
 * advances two static timers and plays interstitials when they pass their periods. Other scripts
 * request video interstitials by setting completeCnt, nextClick and resetClick. The public
 * instance methods handle finished rewarded ads, ratings and payments: they read jiliType or a
 * product id and send messages to named scene objects. Start must run before playChapingVideo,
 * because it fills qiafanStatic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;


public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Callers set this before playJili (GameUIOut uses 1, the shop's free product uses 4), and
    /// watchJiliSucc reads it to choose the reward; nothing here clears it afterwards.
    /// </summary>
    public static int jiliType = 0; //聚力类型
    public static int taskGiftCnt = 0; //任务完成赠送道具数量
    /// <summary>
    /// Hints added directly to InGameData.hintCnt when a rewarded ad of type 5 succeeds.
    /// </summary>
    public static int boxJiliGiftCnt = 0; //盒子观看广告赠送道具数量

    public GameObject qiafan;

    /// <summary>
    /// A static copy of the overlay, so that static playChapingVideo can reach it; it stays null
    /// until Start runs.
    /// </summary>
    public static GameObject qiafanStatic;

    /// <summary>
    /// Both gap timers grow by Time.deltaTime in Update and return to zero only through
    /// resetChapingTime and resetChapingVideoTime.
    /// </summary>
    public static float chapingGapTime = 0.0f; //插屏广告距离上次播放时间
    public static float chapingVideoGapTime = 0.0f; //插屏视频广告距离上次播放时间

    private float chapingMaxTime = 30.0f; //插屏广告周期 秒数
    private float chapingVideoMaxTime = 30.0f; //插屏视频广告周期 秒数
    /// <summary>
    /// The longer period applies only to the stage-complete path, where completeCnt &gt; 1 and
    /// nextClick is set.
    /// </summary>
    private float chapingVideoMaxTimeStage = 60.0f; //插屏视频广告周期 秒数 当完成关卡
    public static float bannerReplaceIntervalMax = 15.0f; //banner替换时间间隔

    public static int gameuiBackCnt = 0; //在游戏ui场景返回点击次数统计 经过一定次数触发好评引导

    public static int completeCnt = 0;

    public static bool resetClick = false;

    public static bool nextClick = false;

    public static bool isSkipStage = false;

    /// <summary>
    /// Filled by DownloadImage on success and cleared each time gamePreparedForRenderNative runs.
    /// </summary>
    public static Texture2D tmpTexture = null;
    
    // Start is called before the first frame update
     void Start()
     {
         // Keeps the object across scene loads, so the timers, the overlay reference and the
         // callback methods stay available in every scene.
         DontDestroyOnLoad(gameObject);
         qiafanStatic = qiafan;
         qiafan.SetActive(false);
         if (!System.IO.Directory.Exists(Application.persistentDataPath + "/ImageCache/"))
         {
             System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/ImageCache/");
         }
         
    // Notifies the host once at startup; Update repeats the call every 60 seconds through
    // renderNativeGap.
    gamePreparedForRenderNative();

    }

     private float renderNativeGap = 60.0f;
     private void Update()
     {
         chapingGapTime += Time.deltaTime;
         chapingVideoGapTime += Time.deltaTime;

         // Example: with chapingVideoGapTime at 61, completeCnt at 2 and nextClick true,
         // completeCnt drops to 1, the timer resets and the "success" video plays. The early
         // return skips the other checks for this frame.
         if (chapingVideoGapTime > chapingVideoMaxTimeStage && completeCnt> 1 && nextClick == true)
         {
             completeCnt = 1;
             //播放插屏视频广告
             resetChapingVideoTime();
             playChapingVideo("success");
             return;
         }
         // A next click that arrives during the cooldown is dropped on this frame. It does not
         // wait for the timer to run out.
         nextClick = false;
         
         // The reset path uses the shorter 30-second period, and like the next click, its flag is
         // cleared below when it does not fire.
         if (chapingVideoGapTime > chapingVideoMaxTime && resetClick == true)
         {
             resetChapingVideoTime();
             playChapingVideo("resetlevel");
             return;
         }
         resetClick = false;
         
         // The plain interstitial plays every 30 seconds whatever the player does. The timer is
         // reset after the call.
         if (chapingGapTime > chapingMaxTime)
         {
             playChaping("noaction"); //插屏广告播放
             resetChapingTime(); //计时器归零
         }

         // Countdown: once it falls below zero, the host is notified again and the countdown is
         // refilled to 60 seconds.
         renderNativeGap -= Time.deltaTime;
         if (renderNativeGap < 0)
         {
             
    gamePreparedForRenderNative();
             renderNativeGap = 60.0f;
         }
     }
     
     public static float getNoAdsPrice()
     {
         return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic<float>("getNoAdsLeftAmount");
     }
     
     public static bool getSwitch(string switchname)
     {
         return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic<bool>("getSDKSwitch",switchname);
     }

     /// <summary>
     /// Resets the video cooldown first, so that a video interstitial does not follow right after a
     /// rewarded ad. With incentive_ad_2 on, the ad is always requested and pay_estimate is not
     /// checked. With incentive_ad_2 off, the shop opens only if pay_estimate is on; otherwise
     /// nothing happens. The reward itself is given later, in watchJiliSucc.
     /// </summary>
     public static void playJili(string sceneid)
     {
         resetChapingVideoTime(); //插屏视频广告进入冷却
         
         if (getSwitch("incentive_ad_2") == false && getSwitch("pay_estimate") == false) return;
         if (getSwitch("incentive_ad_2") == false && getSwitch("pay_estimate") == true)
         {
             GameObject.Find("sdkCanvas").SendMessage("showShop");
             return;
         }
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("showAdsJili",sceneid);
     }

     public static void playBanner(string sceneid)
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("showAdsBanner",sceneid);
     }
     
     public static void hideBanner()
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("hideAdsBanner");
     }
     
     public static void playChaping(string sceneid)
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("showAdsChaping",sceneid);
     }

     public static void resetChapingTime()
     {
         chapingGapTime = 0.0f;
     }
     
     public static void resetChapingVideoTime()
     {
         chapingVideoGapTime = 0.0f;
     }
     
     /// <summary>
     /// Waits 0.55 seconds, shows the qiafan overlay for 1.4 seconds, hides it, and only then asks
     /// the host for the video. The ad therefore starts about 1.95 seconds after the call.
     /// </summary>
     public static void playChapingVideo(string sceneid)
     {
         var seq = DG.Tweening.DOTween.Sequence();
         seq.AppendInterval(0.55f);
         seq.AppendCallback(delegate()
         {
             qiafanStatic.SetActive(true);
         });
         seq.AppendInterval(1.4f);
         seq.AppendCallback(delegate()
         {
             qiafanStatic.SetActive(false);
         });
         seq.AppendCallback(delegate()
         {
             new AndroidJavaClass("com.unity3d.player.UnityPlayer")
             .GetStatic<AndroidJavaObject>("currentActivity")
             .CallStatic("showAdsChapingVideo",sceneid);
         });
     }
     
     public static void playNative()
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("showNativeAds");
     }
     
     public static void hideNative()
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("hideNativeAds");
     }

     /// <summary>
     /// Gives the reward for the rewarded ad whose type was stored in jiliType. Types outside 1 to
     /// 7 do nothing.
     /// </summary>
     public void watchJiliSucc()
     {
         switch (jiliType)
         {
             //免费提示
             case 1:
                 // In GameScene the hint is shown at once; in the menu scenes one hint is credited
                 // instead, through showFahuo.
                 if(SceneManager.GetActiveScene().name == "GameScene") GameObject.Find("GameCtrl").SendMessage("showHint");
                 if (SceneManager.GetActiveScene().name == "OpenScene" || SceneManager.GetActiveScene().name == "ThemeScene") GameObject.Find("sdkCanvas").SendMessage("showFahuo",1);
                 break;
             //免费跳关
             case 2:
                 // Outside GameScene nothing happens. Inside it, the stage moves forward (or on to
                 // stage 1 of the next theme) and GameScene always reloads.
                 if (SceneManager.GetActiveScene().name == "GameScene")
                 {
                     // Stage 15 is the last stage of a theme; on the final stage of the last theme
                     // nothing moves forward and the same stage reloads.
                     if (InGameData.currentStage == StaticData.maxStageCnt)
                     {
                         if (InGameData.currentTheme < StaticData.maxThemeCnt)
                         {
                             InGameData.currentStage = 1;
                             InGameData.currentTheme++;
                         }
                     }
                     else
                     {
                         InGameData.currentStage++;
                     }

                     TransitionManager.TransToScene("GameScene", 0.5f);
                 }
                 break;
             //复活N次
             case 3:
                 // Only reloads the scene; no stage or theme value changes here.
                 if (SceneManager.GetActiveScene().name == "GameScene")
                 {
                     TransitionManager.TransToScene("GameScene", 0.5f);
                 }
                 break;
             //商店免费提示25个
             case 4: 
                 // showFahuo both adds the hint to hintCnt and saves it, so nothing is added here.
                 GameObject.Find("sdkCanvas").SendMessage("showFahuo",1);
                 break;
             //邮箱视频开盒
             case 5:
                 // The hints are credited and saved before the box opens, unlike types 4 and 7,
                 // which credit through showFahuo.
                 InGameData.hintCnt += boxJiliGiftCnt;
                 InGameData.saveStoredData();
                 GameObject.Find("Prise").SendMessage("openBox");
                 break;
             //通关五次进入取色游戏
             case 6:
                 // Loads GameScene without checking the active scene.
                 TransitionManager.TransToScene("GameScene", 0.5f);
                 break;
             //每日任务领奖励
             case 7:
                 // Credits taskGiftCnt hints, then marks the daily task as signed.
                 GameObject.Find("sdkCanvas").SendMessage("showFahuo", taskGiftCnt);
                 GameObject.Find("dailyTask").SendMessage("sign");
                 break;
         }
     }
     
     /// <summary>
     /// Credits 2 hints only the first time, guarded by the stored rated flag. openUI is refreshed
     /// only when it is found in the current scene. An active sdkCanvas object is expected for both
     /// other messages.
     /// </summary>
     public void rattingSucc() //好评流程处理
     {
         if (!StableDataKit.getRated())
         {
             GameObject.Find("sdkCanvas").SendMessage("showFahuo",2);
             StableDataKit.setRated();
         }

         GameObject openUI = GameObject.Find("openUI");
         if (openUI != null)
         {
             openUI.SendMessage("refreshIconState");
         }
         
         GameObject.Find("sdkCanvas").SendMessage("hideRate");
     }

     /// <summary>
     /// These reporting wrappers forward ids to the host's youmeng methods unchanged; umengUse
     /// always sends the fixed string "key".
     /// </summary>
     public static void umengJishu(string id)
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("youmengJishu",id);
     }
     
     public static void umengStageStart(string id)
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("youmengStageStart",id);
     }
     
     public static void umengStageFinish(string id)
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("youmengStageFinish",id);
     }
     
     public static void umengUse()
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("youmengUse","key");
     }
     
     public static void shareAndroid()
     {
         Debug.Log(" === share android  in unity ");
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("shareAndroid");
     }
     
     public static void shareAndroidText()
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("shareAndroidText");
     }
     public static void ratting()
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("gotoStore");
     }
     /// <summary>
     /// The int id goes to the host. paySucc and checkPaySucc below take the id as a string and map
     /// "2", "3" and "4" to 5, 10 and 20 hints.
     /// </summary>
     public static void purchase(int id)
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("purchase",id);
     }
     
     public static bool isShowNoAds()
     {
         return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic<bool>("isShowNoAds");
     }
     
     public static void showYinsi()
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("showYinsi");
     }



     public static bool hasRenderNative()
     {
         return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic<bool>("hasRenderNative");
     }
     
     /// <summary>
     /// Clears tmpTexture before telling the host, so the image from the previous cycle is dropped
     /// every time Update repeats this call.
     /// </summary>
     public static void gamePreparedForRenderNative()
     {
tmpTexture = null;
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("gamePreparedForRenderNative");
     }

     public static void renderNativeShow()
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("renderNativeShow");
     }
     
     public static void renderNativeClick()
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("renderNativeClick");
     }

     public static string getUserProtocolUrl()
     {
         return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic<string>("getProtocolURL");
     }

     public static void checkPay()
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("checkPay");
     }

     public static void UseCode(string codestr)
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("useGiftCode",codestr);
     }
     
     public static void moreGame()
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("openMoregame");
     }

     public static string getChannelName()
     {
         return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")
             .CallStatic<string>("getChannelName");
     }
     
     public static void stageRate(string str)
     {
         new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").CallStatic("stageRate",str);
     }


     public void SetAsyncImage(string url)
     {
         StartCoroutine(DownloadImage(url));
     }
     
     
     /// <summary>
     /// One retry counter shared by every DownloadImage run on this component. A failed request is
     /// retried only while the counter is below 3.
     /// </summary>
     private int reconnectCount = 0;
     IEnumerator DownloadImage(string url)
     {
         
     
         UnityWebRequest webRequest = new UnityWebRequest(url);
         // The argument true keeps the downloaded texture readable from script.
         DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
         webRequest.downloadHandler = texDl;
     
         yield return webRequest.SendWebRequest();
         
         // On an HTTP or network error, the same URL is requested again by a new coroutine, while
         // this one finishes and disposes its own request.
         if (webRequest.isHttpError || webRequest.isNetworkError)
         {
             Debug.Log("Request Error : " + webRequest.error);
             
         if (reconnectCount < 3)
         {
             reconnectCount += 1;
             StartCoroutine(DownloadImage(url));
         }
         }
         else
         {
             Debug.Log("Download Successed");
             tmpTexture = texDl.texture; //照片加载完成后自动进入缓存；
         }
         // Runs after both branches. The texture has already been taken from the handler.
         webRequest.Dispose();
         
     }

     /// <summary>
     /// Credits through showFahuo, which adds to hintCnt and saves. Id "1" and any unknown id give
     /// nothing here.
     /// </summary>
     public void paySucc(string id)
     {
         switch (id)
         {
             case "1":
                 break;
             case "2":
                 GameObject.Find("sdkCanvas").SendMessage("showFahuo",5);
                 break;
             case "3":
                 GameObject.Find("sdkCanvas").SendMessage("showFahuo",10);
                 break;
             case "4":
                 GameObject.Find("sdkCanvas").SendMessage("showFahuo",20);
                 break;
         }
     }
     public void payFail()
     {

     }

     /// <summary>
     /// Adds and saves the hints here, then calls showFahuoFake, which only shows the amount. This
     /// keeps the hints from being credited twice.
     /// </summary>
     public void checkPaySucc(string id)
     {
         Debug.Log("  $$$$  CHECKPAY  callback in unity . ID : " + id);
         
         switch (id)
         {
             case "1":
                 Debug.Log("  $$$$  CHECKPAY  callback in unity . CASE : " + 1);
                 break;
             case "2":
                 Debug.Log("  $$$$  CHECKPAY  callback in unity . CASE : " + 2);
                 InGameData.hintCnt += 5;
                 InGameData.saveStoredData();
                 GameObject.Find("sdkCanvas").SendMessage("showFahuoFake",5);
                 break;
             case "3":
                 Debug.Log("  $$$$  CHECKPAY  callback in unity . CASE : " + 3);

                 InGameData.hintCnt += 10;
                 InGameData.saveStoredData();
                 GameObject.Find("sdkCanvas").SendMessage("showFahuoFake",10);
                 break;
             case "4":
                 Debug.Log("  $$$$  CHECKPAY  callback in unity . CASE : " + 4);

                 InGameData.hintCnt += 20;
                 InGameData.saveStoredData();
                 GameObject.Find("sdkCanvas").SendMessage("showFahuoFake",20);
                 break;
         }
     }
    
}
