/*
 * Shows the stored hint count or, at zero, a corner play badge, and starts a type-1 rewarded ad
 * from the hint button; refreshHintCntDisplay is public so hint grants can refresh it.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class GameUIOut : MonoBehaviour
{
    public GameObject lbNum;
    public GameObject cornerPlay;
    
    private void Start()
    {
       refreshHintCntDisplay(); 
    }
    public void refreshHintCntDisplay()
    {
        lbNum.GetComponent<TextMeshProUGUI>().text = "" + InGameData.hintCnt;
        if (InGameData.hintCnt>0)
        {
            lbNum.transform.DOScale(1, 0);
            cornerPlay.transform.DOScale(0, 0);
        }
        else
        {
            cornerPlay.transform.DOScale(1, 0);
            lbNum.transform.DOScale(0, 0);
        }

        // Hiding the badge here overrides the zero-count branch when rewarded ads are switched
        // off.
        if (!AdsManager.getSwitch("incentive_ad_2"))
        {
            cornerPlay.transform.DOScale(0, 0);
        }
    }

    public void hintClick()
    {
        AdsManager.resetChapingTime();
        AdsManager.jiliType = 1;
        AdsManager.playJili("free");
    }
}
