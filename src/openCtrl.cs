/*
 * Runs the start screen: it shows the "main" banner and refreshes it every
 * bannerReplaceIntervalMax seconds until the start button is pressed. startClick then opens
 * ThemeScene once every general stage is done, or GameScene at the next unplayed level.
 */
using DG.Tweening;
using UnityEngine;

public class openCtrl : MonoBehaviour
{
    private bool enableBannerReplace;
    private float bannerReplaceInterval;

    void Start()
    {
        TransitionManager.SceneTransIn(0.5f,null);
        AdsManager.resetChapingTime();
        AdsManager.playBanner("main");
        // Refresh stays on until startClick turns it off.
        enableBannerReplace = true;
        bannerReplaceInterval = 0;
        AdsManager.hideNative();
    }

    void Update(){
        if(enableBannerReplace){
            bannerReplaceInterval += Time.deltaTime;
            if(bannerReplaceInterval > AdsManager.bannerReplaceIntervalMax){
                AdsManager.playBanner("main");
                bannerReplaceInterval = 0;
            }
        }
    }

    public void startClick(){
        int begStage = InGameData.completedStage;
        if(begStage >= StaticData.maxGeneralStageCnt){
            AdsManager.hideBanner();
            enableBannerReplace = false;
            // toThemeScene
            TransitionManager.TransToScene("ThemeScene", 0.5f);
       }else{
            
            AdsManager.hideBanner();
            enableBannerReplace = false;

            // Inverse of the flat level number: if maxStageCnt were 10, 23 completed stages give
            // theme 3, stage 4.
            InGameData.currentTheme = begStage / StaticData.maxStageCnt + 1;
            InGameData.currentStage = begStage % StaticData.maxStageCnt + 1;
            TransitionManager.TransToScene("GameScene", 0.5f);
        }
    }

}
