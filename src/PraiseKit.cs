/*
 * Runs the reward box pop-up: checkPraise derives a tier from completedStage and opens the pop-up
 * when that tier is new, provided incentive_ad_2 is on. doubleGetClick requests a jili ad, openBox
 * plays the box animation and hands the gift count to sdkCanvas, and hidePraise closes the view
 * and, after every maxStageCnt-th general stage, opens the sspView pop-up.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reward box pop-up opened each time another praiseStageCnt levels are completed.
/// </summary>
public class PraiseKit : MonoBehaviour
{

    public GameObject praiseBlock;
    public GameObject viewBg;
    public GameObject box;



    public GameObject btnDouble;
    public GameObject btnNo;

    private int generalStage;

    // Start is called before the first frame update
    void Start()
    {
        praiseBlock.SetActive(false);
        viewBg.transform.DOScale(0,0);
        btnNo.transform.localScale = Vector3.zero;
    }

    public void checkPraise(int generalStage){
        // Stored before the early returns, so hidePraise and doubleGetClick still see it when no
        // pop-up opens.
        this.generalStage = generalStage;

        if(generalStage == -1)return;
        if(generalStage < 10)return;

        // With praiseStageCnt 20 and 40 completed this gives tier 1; each tier opens once because
        // praiseTier is saved before showing.
        int tier = InGameData.completedStage / StaticData.praiseStageCnt - 1;

        if(tier > InGameData.praiseTier){
            InGameData.praiseTier = tier;
            StableDataKit.savePraiseTier();
            showPraise(tier);
        }
    }

    

    /// <summary>
    /// With incentive_ad_2 off nothing opens, but praiseTier was already saved, so that tier is
    /// never offered again.
    /// </summary>
    public void showPraise(int tier){
        if(AdsManager.getSwitch("incentive_ad_2")){
            GameObject.Find("GameUI").SendMessage("hideBack");

            this.GetComponent<AudioSource>().Play();

            praiseBlock.SetActive(true);

            viewBg.transform.DOScale(1,0.5f);

            // btnNo stays hidden for 1.7 s, then grows in over 0.3 s.
            Sequence mySeq = DOTween.Sequence();
            mySeq.AppendInterval(1.7f);
            mySeq.Append( btnNo.transform.DOScale(1,0.3f));
        }
    }

    public void hidePraise(){
        GameObject.Find("GameUI").SendMessage("showBack");

        praiseBlock.SetActive(false);
        viewBg.transform.DOScale(0,0.2f);

        // If maxStageCnt were 10, closing after general stage 20 opens sspView, while closing
        // after 25 does not.
        if(generalStage % StaticData.maxStageCnt == 0){
            GameObject.Find("sspView").SendMessage("showSSP");
        }
    }

    public void doubleGetClick(){
        Debug.Log(" ===  双倍奖励");

        AdsManager.resetChapingTime();



        Sequence mySeq = DOTween.Sequence();
        mySeq.AppendCallback(()=>{
            AdsManager.jiliType = 5;
            // General stage 10 sets a gift count of 2 and any other stage sets 1; openBox later
            // passes this count on.
            if(generalStage == 10){
                AdsManager.boxJiliGiftCnt = 2;
            }else{
                AdsManager.boxJiliGiftCnt = 1;
            }
            AdsManager.playJili("gift");
        });
    }

    public void openBox(){
        
        btnDouble.transform.DOScale(0,0);
        btnNo.transform.DOScale(0, 0);

        box.GetComponent<Animator>().Play("box_click");


        Sequence mySeq = DOTween.Sequence();
        mySeq.AppendInterval(1.0f);
        mySeq.AppendCallback(()=>{
            GameObject.Find("sdkCanvas").SendMessage("showFahuoFake",AdsManager.boxJiliGiftCnt);
            
            hidePraise();
        });
    }
}
