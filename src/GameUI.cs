/*
 * Builds the in-game HUD when the scene starts: the stage label, the reward progress bar and, only
 * on theme 1 stage 6, a looping hand and light-circle animation over the guide hint. Widgets are
 * shown or hidden by zero-length DOTween scales to 1 or 0 instead of by deactivation. Button
 * handlers call resetChapingTime, then change scene, request a jili ad or spend a hint. PraiseKit
 * reaches hideBack and showBack by SendMessage on the object named "GameUI", so those names must
 * stay.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    public GameObject lbNum;
    public GameObject cornerPlay;
    public GameObject guideHint;
    public GameObject guideHand;
    public GameObject btnReset;
    public GameObject btnSkip;
    public GameObject btnHint;
    public GameObject btnBack;
    public GameObject boxprogBg;
    public GameObject boxprog;

    public GameObject stageHint;
    public Text stageText;

    public GameObject sspHint;
    public Text sspText;

    public GameObject lightCircle;

    public GameCtrl gameCtrl;

    /// <summary>
    /// Captured before any tween moves the hand, so each guide loop ends at the hand's scene
    /// position.
    /// </summary>
    private Vector3 handStartPos;

    void Start()
    {
        handStartPos = guideHand.transform.position;
        refreshHintCntDisplay();
        if(InGameData.currentTheme == 1 && InGameData.currentStage==6){
            // Per loop the hand snaps to 3x at a fixed point, glides home over 1 s, shrinks to 1x
            // over 1 s and waits 0.5 s, a 2.5 s cycle repeated forever.
            Sequence mySeq = DOTween.Sequence();
            mySeq.Append( guideHand.transform.DOScale(3f,0f) );
            mySeq.Append(guideHand.transform.DOMove(new Vector3(-7.58f,-14.96f,0f),0f));
            mySeq.Append(guideHand.transform.DOMove(handStartPos,1f));
            mySeq.Append(guideHand.transform.DOScale(1f,1f));
            mySeq.AppendInterval(0.5f);
            mySeq.SetLoops(-1);


            Sequence mySeq2 = DOTween.Sequence();
            mySeq2.Append( lightCircle.transform.DOScale(2f,0f) );
            mySeq2.Append(lightCircle.transform.DOScale(1f,1f));
            mySeq2.AppendInterval(0.5f);
            mySeq2.SetLoops(-1);

            // guideProgress only rises, so this report and save run once.
            if(InGameData.guideProgress < 11){
                AdsManager.umengJishu("guide41");
                InGameData.guideProgress = 11;
                StableDataKit.saveGuideStaff();
            }
        }else{
            guideHint.transform.DOScale(0f,0f);
        }

        // Flat level number across themes; if maxStageCnt were 10, theme 3 stage 4 gives 2*10+4 =
        // 24.
        int allStageCnt = (InGameData.currentTheme-1)*StaticData.maxStageCnt + InGameData.currentStage;


        if(InGameData.currentTheme == StaticData.sspThemeCode){
            stageHint.transform.DOScale(0,0);
            sspText.text = InGameData.currentStage+"";

            boxprog.transform.DOScale(0,0);
            boxprogBg.transform.DOScale(0,0);
        }else{
            sspHint.transform.DOScale(0,0);
            stageText.text = allStageCnt+"";
        }
     

        // The bar is hidden for levels 1 to 5, for replays of completed levels and for the
        // sspThemeCode theme; any one of these checks is enough.
        if(allStageCnt < 6){
            boxprog.transform.DOScale(0,0);
            boxprogBg.transform.DOScale(0,0);
        }
        if(allStageCnt <= InGameData.completedStage || InGameData.currentTheme == StaticData.sspThemeCode){
            boxprog.transform.DOScale(0,0);
            boxprogBg.transform.DOScale(0,0);
        }

        // Fraction of the current reward cycle; with praiseStageCnt 20 and 27 completed, 7/20 gives
        // 0.35. Integer modulo before the float cast keeps it in [0,1).
        float progPercent = (float)(InGameData.completedStage % StaticData.praiseStageCnt) / StaticData.praiseStageCnt;

        boxprog.GetComponent<Image>().fillAmount = progPercent;
        
        Debug.Log("####  progress : "+progPercent);
    }

    /// <summary>
    /// Shows the count when hintCnt is positive, else the cornerPlay badge, which incentive_ad_2
    /// being off also hides.
    /// </summary>
    public void refreshHintCntDisplay(){
        lbNum.GetComponent<TextMeshProUGUI>().text=""+InGameData.hintCnt;
        if(InGameData.hintCnt > 0){
            lbNum.transform.DOScale(1,0);
            cornerPlay.transform.DOScale(0,0);
        }else{
            cornerPlay.transform.DOScale(1,0);
            lbNum.transform.DOScale(0,0);
        }

        if(!AdsManager.getSwitch("incentive_ad_2")){
            cornerPlay.transform.DOScale(0,0);
        }
    }

    public void backClick(){
        // The counter is static on AdsManager, so it outlives scene loads; every second press
        // plays the "back" chaping video and restarts the count.
        AdsManager.gameuiBackCnt++;
        if(AdsManager.gameuiBackCnt == 2){
            AdsManager.gameuiBackCnt=0;
            AdsManager.playChapingVideo("back");
        }
        
        AdsManager.resetChapingTime();
        TransitionManager.TransToScene("ThemeScene", 0.5f);
    }
   
    public void skipClick(){
        AdsManager.resetChapingTime();
        AdsManager.isSkipStage=true;
        AdsManager.jiliType = 2;
        AdsManager.playJili("skip");
    }

    public void resetClick(){
        AdsManager.resetClick=true;
        AdsManager.resetChapingTime();
        TransitionManager.TransToScene("GameScene", 0.5f);
    }

    public void hintClick(){
        AdsManager.resetChapingTime();
        // A stored hint is decremented and saved before GameCtrl, found by object name, is told to
        // showHint; with none left a jili ad with jiliType 1 is requested instead.
        if(InGameData.hintCnt>0){
            Debug.Log(" == use hint cnt");
            // to local
            AdsManager.umengUse();
            InGameData.hintCnt --;
            InGameData.saveStoredData();


            GameObject.Find("GameCtrl").SendMessage("showHint");
        }else{
            // to video
            Debug.Log(" == use hint video");
            AdsManager.jiliType=1;
            AdsManager.playJili("free");
        }
        
    }

    /// <summary>
    /// Unlike hintClick, this calls the gameCtrl field directly and spends no hintCnt; progress 12
    /// is recorded only once.
    /// </summary>
    public void guideHintClick(){
        AdsManager.resetChapingTime();
        gameCtrl.showHint();
        guideHint.transform.DOScale(0f,0f);

        if(InGameData.guideProgress < 12){
            AdsManager.umengJishu("guide42");
            InGameData.guideProgress = 12;
            StableDataKit.saveGuideStaff();
        }
    }

    /// <summary>
    /// The back button is left to hideBack and showBack.
    /// </summary>
    public void hideSomeBtn(){
        btnReset.transform.DOScale(0,0);
        btnSkip.transform.DOScale(0,0);
        btnHint.transform.DOScale(0,0);
        boxprog.transform.DOScale(0,0);
        boxprogBg.transform.DOScale(0,0);
    }
    public void hideBack(){
        btnBack.transform.DOScale(0,0);
    }
    public void showBack(){
        btnBack.transform.DOScale(1,0);
    }

}
