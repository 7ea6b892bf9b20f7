/*
 * Runs the level-complete screen: Start hides or parks every element off-screen and picks the
 * Chinese or English label and next button from the resource suffix, and showCompleteView later
 * animates them in with particles, sound and an optional native ad. The click handlers update the
 * shared stage and theme state in InGameData, set AdsManager flags and reload GameScene.
 * showNativeAd depends on AdsManager.tmpTexture already holding an image.
 */
using UnityEngine;
using DG.Tweening;


public class CompleteKit : MonoBehaviour
{
    public GameObject sceneBlock;
    public GameObject labelBg;
    public GameObject label_cn;
    public GameObject label_en;
    public GameObject btnNext_cn;
    public GameObject btnNext_en;
    public GameObject btnShare;
    public GameObject btnReset;
    public GameObject btnHint;
    public GameObject lizi;
    public GameObject lizi21;
    public GameObject lizi22;
    public GameObject nativeAds;
    public GameObject rateView;

    private GameObject label;
    private GameObject btnNext;

    void Start()
    {
        sceneBlock.SetActive(false);
        labelBg.transform.DOMoveY(30f, 0);
        label_cn.transform.DOScale(0f, 0);
        label_en.transform.DOScale(0f, 0);
        btnShare.transform.DOScale(0f, 0);
        if (LanguageKit.getResSuffix() == "cn")
        {
            btnNext_cn.transform.DOScale(1f, 0);
            btnNext_en.transform.DOScale(0f, 0);
            label = label_cn;
            btnNext = btnNext_cn;
        }
        else
        {
            btnNext_cn.transform.DOScale(0f, 0);
            btnNext_en.transform.DOScale(1f, 0);
            label = label_en;
            btnNext = btnNext_en;
        }

        
        // The counter cycles through 0 to 4. For example, 2 becomes 3 and swaps the next and hint
        // buttons, 4 becomes 5 and resets to 0 with no swap, so only the values 3 and 4 show the
        // swapped layout.
        InGameData.processStageCnt++;
        if (InGameData.processStageCnt > 4)
        {
            InGameData.processStageCnt = 0;
        } else if (InGameData.processStageCnt > 2)
        {
            Vector3 temp = btnNext.transform.position;
            btnNext.transform.position = btnHint.transform.position;
            btnHint.transform.position = temp;
        }

        // These run after the swap, so each button drops off-screen while keeping its swapped X
        // position.
        btnNext.transform.DOMoveY(-30f, 0);
        btnReset.transform.DOMoveY(-30f, 0);
        btnHint.transform.DOMoveY(-30f, 0);

        nativeAds.transform.DOScale(0, 0);
        rateView.transform.DOScale(0, 0);
    }

    public void showCompleteView(bool isLastStage)
    {
        AdsManager.playNative();

        if (AdsManager.tmpTexture != null)
        {
            nativeAds.transform.DOScale(1f, 0);
            showNativeAd();
            AdsManager.renderNativeShow();
        } else
        {
            nativeAds.transform.DOScale(0f, 0);
        }

        GetComponent<AudioSource>().Play();
        sceneBlock.SetActive(true);

        // The two callbacks fire together after the short interval. The slide-in tweens they start
        // run on their own, and the one-second interval below waits for them before the label
        // pulses.
        Sequence s = DOTween.Sequence();
        s.AppendInterval(0.01f);
        s.AppendCallback(() =>
        {
            lizi21.GetComponent<ParticleSystem>().Play();
            lizi22.GetComponent<ParticleSystem>().Play();
        });

        s.AppendCallback(() =>
        {
            sceneBlock.GetComponent<SpriteRenderer>().DOFade(0.5f, 1);
            labelBg.transform.DOMoveY(8.86f, 1);
            // On the last stage the next button stays parked off-screen.
            if (!isLastStage)
            {
                btnNext.transform.DOMoveY(-3.55f, 1);
            }
            btnReset.transform.DOMoveY(-3.55f, 1);
            btnHint.transform.DOMoveY(-3.55f, 1);
            if (AdsManager.getSwitch("share"))
            {
                btnShare.transform.DOScale(1f, 1);
            }
        });

        s.AppendInterval(1f);

        s.Append(label.transform.DOScale(1.2f, 0.3f));
        s.Append(label.transform.DOScale(0.8f, 0.3f));
        s.Append(label.transform.DOScale(1f, 0.3f));

        // This fires only after the label has pulsed 1.2, 0.8 and then 1 over 0.9 seconds.
        s.AppendCallback(() =>
        {
            lizi.GetComponent<ParticleSystem>().Play();
            lizi.GetComponent<AudioSource>().Play();
            rateView.transform.DOScale(1f, 0.5f);
        });
    }

    public void btnNextClick()
    {
        // In this theme the next theme comes from the current stage number. Otherwise, finishing
        // stage maxStageCnt moves to the following theme's first stage.
        if (InGameData.currentTheme == StaticData.sspThemeCode)
        {
            InGameData.currentTheme = InGameData.currentStage + 1;
            InGameData.currentStage = 1;
        } else if (InGameData.currentStage == StaticData.maxStageCnt)
        {
            InGameData.currentTheme = InGameData.currentTheme + 1;
            InGameData.currentStage = 1;
        } else
        {
            InGameData.currentStage++;
        }
        // The flag and the timer reset are set before the scene reloads, so AdsManager can see how
        // GameScene was entered.
        AdsManager.nextClick = true;
        AdsManager.resetChapingTime();
        TransitionManager.TransToScene("GameScene", 0.5f);
    }

    public void shareClick()
    {
        AdsManager.shareAndroid();
    }

    public void hintClick()
    {
        AdsManager.jiliType = 4;
        AdsManager.playJili("success");
    }

    public void resetClick()
    {
        AdsManager.resetClick = true;
        AdsManager.resetChapingTime();
        TransitionManager.TransToScene("GameScene", 0.5f);
    }

    public void showNativeAd()
    {
        if (AdsManager.tmpTexture != null)
        {
            Texture2D downloadedImage = AdsManager.tmpTexture;
            Sprite newSprite = Sprite.Create(downloadedImage, new Rect(0, 0, downloadedImage.width, downloadedImage.height), new Vector2(0.5f, 0.5f));

            nativeAds.GetComponent<SpriteRenderer>().sprite = newSprite;
            // Fits the image inside 1500 by 1100 units. For a 750 by 1100 texture, scaleX is 2 and
            // scaleY is 1, so the scale is 1.
            float scaleX = 1500f / downloadedImage.width;
            float scaleY = 1100f / downloadedImage.height;
            float scale = Mathf.Min(scaleX, scaleY);
            nativeAds.transform.DOScale(scale, 0);
            // The collider is added after the sprite is assigned, so Unity sizes it to the
            // sprite's bounds and the ad can receive clicks.
            nativeAds.AddComponent<BoxCollider2D>();
        }
    }

    public void NativeAdClick()
    {
        AdsManager.renderNativeClick();
    }
}
