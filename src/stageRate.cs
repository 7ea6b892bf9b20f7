/*
 * Reports a rating for the current level and swaps the rating group for the thanks view.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class stageRate : MonoBehaviour
{
    public GameObject groups;
    public GameObject thanksrate;
    // Start is called before the first frame update
    void Start()
    {
        thanksrate.transform.DOScale(0,0);
    }

    public void stageRateClick(int rateScore){
        

        // If maxStageCnt were 10, theme 2 stage 5 with score 4 reports "level_15_evalu_4"; the
        // sspThemeCode theme uses "ssp" plus its stage instead.
        string stageName =""+((InGameData.currentTheme-1)*StaticData.maxStageCnt + InGameData.currentStage);
        if(InGameData.currentTheme == StaticData.sspThemeCode){
            stageName = "ssp"+(InGameData.currentStage);
        }
        AdsManager.stageRate("level_"+stageName+"_evalu_"+rateScore);

        thanksrate.transform.DOScale(1,0.4f);
        groups.transform.DOScale(0,0.2f);
    }
}
