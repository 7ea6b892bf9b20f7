/*
 * Runs the shared overlay for the shop, the reward popup and the rating dialog. Each part is shown
 * and hidden by scaling its transform with DOTween, and Start scales them all to zero. AdsManager
 * reaches it with SendMessage on sdkCanvas to open the shop, grant hints or hide the rating
 * dialog. showFahuo both credits hints and plays the popup, while showFahuoFake only plays the
 * popup for amounts its caller already credited.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class sdkCanvasBehavior : MonoBehaviour
{
    public TMP_Text noAdsPrice;
    public GameObject noadsHint;
    public GameObject shopPanel;
    public GameObject shopContent;
    public GameObject rateContent;
    public GameObject rateIcon;
    public InputField iptCode;
    public TMP_Text fahuocnt;
    public GameObject fahuoContent;
    public GameObject productFree;
    private Sequence fahuoseq;
    // Start is called before the first frame update
    void Start()
    {
        shopPanel.transform.DOScale(0, 0);
        shopContent.transform.DOScale(0, 0);
        fahuoContent.transform.DOScale(0, 0);
        rateContent.transform.DOScale(0, 0);
        if (!AdsManager.getSwitch("incentive_ad_2")) {
            productFree.transform.DOScale(0, 0);
        }
    }

    /// <summary>
    /// Id 1 is the free product. It starts a type-4 rewarded ad, whose success path credits one
    /// hint. Every other id is sent to the host as a purchase.
    /// </summary>
    public void buyClick(int id)
    {
        if (id == 1)
        {
            AdsManager.jiliType = 4;
            AdsManager.playJili("task");
        }
        else
        {
            AdsManager.purchase(id);
        }

    }
    
    public void showFahuo(int cnt)
    {
        fahuocnt.text = "" + cnt;
        InGameData.hintCnt += cnt;
        InGameData.saveStoredData();
        
            // GameUI is refreshed only outside SplashScene, and it is expected to exist in every
            // other scene.
            if (SceneManager.GetActiveScene().name != "SplashScene")
            {
                GameObject.Find("GameUI").SendMessage("refreshHintCntDisplay");                
            }

            // Killing the running popup restarts it from the beginning when hints arrive twice.
            // One run lasts 1.3 seconds: 0.2 to grow to 1.3, 1 to hold, 0.1 to shrink.
            if (fahuoseq != null) fahuoseq.Kill();
            fahuoseq = DOTween.Sequence();
            fahuoseq.Append(fahuoContent.transform.DOScale(1.3f, 0.2f));
            fahuoseq.AppendInterval(1);
            fahuoseq.Append(fahuoContent.transform.DOScale(0, 0.1f));
            fahuoseq.AppendCallback(delegate()
            {
                // Cleared when the popup finishes, so the next call does not kill a sequence that
                // has already ended.
                fahuoseq = null;
            });
    }

    public void showFahuoFake(int cnt)
    {
        Debug.Log("  $$$$  CHECKPAY  callback in unity . FAHUO : " + cnt);
        
        fahuocnt.text = "" + cnt;
        if (SceneManager.GetActiveScene().name != "SplashScene")
        {
            GameObject.Find("GameUI").SendMessage("refreshHintCntDisplay");                
        }

        if (fahuoseq != null) fahuoseq.Kill();
        fahuoseq = DOTween.Sequence();
        fahuoseq.Append(fahuoContent.transform.DOScale(1.3f, 0.2f));
        fahuoseq.AppendInterval(1);
        fahuoseq.Append(fahuoContent.transform.DOScale(0, 0.1f));
        fahuoseq.AppendCallback(delegate()
        {
            fahuoseq = null;
        });
    }
    
    public void showShop()
    {
        //显示shop，只在用户选择视频的时候显示
        float noAdsLeft = AdsManager.getNoAdsPrice();
        noAdsPrice.text = "" + noAdsLeft;
        // A remaining no-ads amount of 0.1 or less hides the price and its hint.
        if (noAdsLeft <= 0.1f)
        {
            noadsHint.transform.DOScale(0, 0);
            noAdsPrice.transform.DOScale(0, 0);
        }

        // These are also hidden when payment is switched off or the host says not to show no-ads.
        // Nothing here scales them back to 1, so once hidden they stay hidden.
        if (!AdsManager.getSwitch("pay_estimate") || !AdsManager.isShowNoAds())
        {
            noadsHint.transform.DOScale(0, 0);
            noAdsPrice.transform.DOScale(0, 0);
        }
        //ShowShop
        
        shopPanel.transform.DOScale(1, 0);
        shopContent.transform.DOScale(1, 0.5f);
    }

    public void hideShop()
    {
        // The panel stays at full size until the 0.5-second shrink of the content finishes.
        shopContent.transform.DOScale(0, 0.5f).OnComplete(delegate()
        {
            shopPanel.transform.DOScale(0, 0);
        });
    }

    public void btnCodeClick()
    {
        AdsManager.UseCode(iptCode.text);
    }

    public void showBegRate()
    {
        //或许弹出一个请求评价的
        if (!StableDataKit.getRated())
        {
            showRate();
        }
    }

    /// <summary>
    /// The rate icon is hidden when the market switch is off or the game is already rated. The
    /// dialog itself opens either way.
    /// </summary>
    public void showRate()
    {
        //show rate
        if (AdsManager.getSwitch("showMarket"))
        {
            if (StableDataKit.getRated())
            {
                rateIcon.transform.DOScale(0, 0);
            }
        }
        else
        {
            rateIcon.transform.DOScale(0, 0);
        }
        rateContent.transform.DOScale(1, 0.2f);
    }

    public void hideRate()
    {
        rateContent.transform.DOScale(0, 0.2f);
    }

    public void btnRateClick()
    {
        //调用好评
        AdsManager.ratting();
    }
}
