/*
 * Runs the sspView pop-up: the light spins 360 degrees every 5 s forever, and showSSP reveals the
 * view with btnNo appearing after 1.7 s. goClick picks the sspThemeCode theme with a stage taken
 * from completedStage, then loads GameScene directly when incentive_ad_2 is off, or requests a
 * jili ad with jiliType 6 when it is on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class sspView : MonoBehaviour
{
    public GameObject light;
    public GameObject btnGo;
    public GameObject btnNo;
    public GameObject cornerPlay;

    public GameObject sspBlock;
    public GameObject viewBg;


    // Start is called before the first frame update
    void Start()
    {
        sspBlock.SetActive(false);
        viewBg.transform.DOScale(0,0);
        light.transform.DORotate(new Vector3(0,0,360),5,RotateMode.LocalAxisAdd).SetLoops(-1);
        btnNo.transform.localScale = Vector3.zero;
    }

  
    public void showSSP(){
        this.GetComponent<AudioSource>().Play();
        sspBlock.SetActive(true);
        viewBg.transform.DOScale(1,0.5f);

        // With incentive_ad_2 off the cornerPlay badge is hidden.
        if(!AdsManager.getSwitch("incentive_ad_2")){
            cornerPlay.transform.DOScale(0,0);
        }

        Sequence mySeq = DOTween.Sequence();
        mySeq.AppendInterval(1.7f);
        mySeq.Append(btnNo.transform.DOScale(1,0.3f));
    }

    public void hideSSP(){
        sspBlock.SetActive(false);
        viewBg.transform.DOScale(0,0.2f);
    }

    public void goClick(){
        if(!AdsManager.getSwitch("incentive_ad_2")){
            hideSSP();

            InGameData.currentTheme = StaticData.sspThemeCode;
            // If maxStageCnt were 10, 30 completed stages give stage 3.
            InGameData.currentStage = InGameData.completedStage / StaticData.maxStageCnt;
            TransitionManager.TransToScene("GameScene", 0.5f);

        }else{
            // jili

            InGameData.currentTheme = StaticData.sspThemeCode;
            // This branch leaves the pop-up open.
            InGameData.currentStage = InGameData.completedStage / StaticData.maxStageCnt;
            AdsManager.jiliType = 6;
            AdsManager.playJili("special");
        }
    }
    public void NoClick(){
        hideSSP();
    }
}
