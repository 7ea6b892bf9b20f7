/*
 * Runs the start screen's settings popups. Start hides every popup, writes the no-ads price, and
 * shows or hides the share, rate, support, no-ads and more-games buttons from AdsManager switches
 * and the stored shared and rated flags. The about and protocol popups open by shrinking the
 * settings popup and close by growing it back, each over 0.2 seconds. Nearly every handler also
 * calls AdsManager.resetChapingTime.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class openUI : MonoBehaviour
{

    //设置界面相关
    public GameObject btnSoundOn;
    public GameObject popPanel; //压屏遮罩
    public GameObject settingPopUp;
    public GameObject noadsPopUp;
    public GameObject aboutPopUp;
    public GameObject protocolPopup;

    public GameObject btnMoreGame;

    public Text url;



    //设置界面里的小红点
    public GameObject ratebtn;
    public GameObject rateIcon;

    public GameObject sharebtn;
    public GameObject shareIcon;

    public GameObject kefubtn;

    public GameObject btnNoads;

    //价格

    public TMP_Text adsPrice;

    // Start is called before the first frame update
    void Start()
    {
        popPanel.transform.DOScale(0,0);
        settingPopUp.transform.DOScale(0,0);
        noadsPopUp.transform.DOScale(0,0);
        aboutPopUp.transform.DOScale(0,0);
        protocolPopup.transform.DOScale(0, 0);

        adsPrice.text = "" + AdsManager.getNoAdsPrice();

        if (AdsManager.getSwitch("share"))
        {
            //有开分享
            sharebtn.transform.DOScale(1, 0);

            // The marker icon stays only until the first share has been stored.
            if (StableDataKit.getShared())
            {
                shareIcon.transform.DOScale(0,0);
            }
        }
        else
        {
            shareIcon.transform.DOScale(0, 0);
            sharebtn.transform.DOScale(0, 0);

        }

        if (AdsManager.getSwitch("showMarket"))
        {
            ratebtn.transform.DOScale(1, 0);
            if (StableDataKit.getRated())
            {
                rateIcon.transform.DOScale(0, 0);
            }
        }
        else
        {
            // With this switch off, only the icon is hidden and ratebtn keeps its scene scale.
            rateIcon.transform.DOScale(0,0);
        }

        if (!AdsManager.getSwitch("kefu"))
        {
            kefubtn.transform.DOScale(0, 0);
        }



        // Hidden if the switch is off or if isShowNoAds returns false.
        if (!AdsManager.getSwitch("pay_estimate")|| !AdsManager.isShowNoAds())
        {
            btnNoads.transform.DOScale(0,0);
        }

        if (!AdsManager.getSwitch("mutualpush"))
        {
            btnMoreGame.transform.DOScale(0, 0);
        }


    }
   

    public void showSetting()
    {
        Sequence s = DOTween.Sequence();
        s.Append(popPanel.transform.DOScale(1,0));
        s.Append(settingPopUp.transform.DOScale(1,0.5f));
        AdsManager.resetChapingTime();

    }

    public void hideSetting()
    {
        Sequence s = DOTween.Sequence();
        // Sequence steps run one after another, so the mask is removed only after the 0.5 second
        // shrink has ended.
        s.Append(settingPopUp.transform.DOScale(0, 0.5f));
        s.Append(popPanel.transform.DOScale(0, 0));
        AdsManager.resetChapingTime();
    }

    public void btnBuyClick()
    {
     
    }


    //沉浸式打开弹窗：pop（0）黑幕开，setting-popUp（1）呈现弹窗
    //沉浸式关闭弹窗：pop（1）黑幕关，setting-popUp（0）弹窗变小隐藏


    public void soundOn()
    {
        btnSoundOn.SetActive(true);
        AudioListener.volume = 1f;
        AdsManager.resetChapingTime();

    }

    public void soundOff()
    {
        btnSoundOn.SetActive(false);
        AudioListener.volume = 0f;
        AdsManager.resetChapingTime();
    }

    public void shareClick()
    {
        AdsManager.umengJishu("share");

        AdsManager.shareAndroidText();

        // The reward of 2 sent through showFahuo is given on the first share only; later shares
        // only post the text.
        if (!StableDataKit.getShared())
        {
            GameObject.Find("sdkCanvas").SendMessage("showFahuo",2);
            StableDataKit.setShared();
            shareIcon.transform.DOScale(0, 0);
        }

    }

    public void rateClick()
    {
        AdsManager.umengJishu("rate");

        AdsManager.ratting();
        
    }

    public void moreGameClick()
    {
        AdsManager.moreGame();
    }

    /// <summary>
    /// Terms and privacy both open the same protocol popup, which shows one URL.
    /// </summary>
    public void termsClick()
    {
        showProtocolVew();

    }

    public void privateClick()
    {
        showProtocolVew();
    }

    //查看原生设置界面
    public void showSettingVew()
    {
        settingPopUp.transform.DOScale(1,0.2f);
        AdsManager.resetChapingTime();
    }

    public void hideSettingVew()
    {
        settingPopUp.transform.DOScale(0, 0.2f);
        AdsManager.resetChapingTime();
    }

    public void showNoadsVew()
    {   
        // This class never grows noadsPopUp; the display is left to showShop on sdkCanvas.
        GameObject.Find("sdkCanvas").SendMessage("showShop");
        AdsManager.resetChapingTime();
    }

    public void hideNoadsVew()
    {
        noadsPopUp.transform.DOScale(0, 0.2f);

        showSettingVew();
        AdsManager.resetChapingTime();
    }

    public void showAboutVew()
    {
        hideSettingVew();
        aboutPopUp.transform.DOScale(1, 0.2f);
        AdsManager.resetChapingTime();

    }

    public void hideAboutVew()
    {
        aboutPopUp.transform.DOScale(0, 0.2f);
        showSettingVew();
        AdsManager.resetChapingTime();
    }

    public void showProtocolVew()
    {
        // The label and urlClick both read getUserProtocolUrl, so the address shown and the one
        // opened are the same.
        url.text = AdsManager.getUserProtocolUrl();
        hideSettingVew();
        protocolPopup.transform.DOScale(1, 0.2f);
        AdsManager.resetChapingTime();
    }

    public void hideProtocolVew()
    {
        protocolPopup.transform.DOScale(0, 0.2f);
        showSettingVew();
        AdsManager.resetChapingTime();
    }

    public void urlClick()
    {
        Application.OpenURL(AdsManager.getUserProtocolUrl());
    }


    //好评分享等界面状态切换后，返回设置界面的回调
    public void refreshIconState()
    {
        // Only hides icons, so a flag that has been cleared does not bring its icon back.
        if (StableDataKit.getShared())
        {
            shareIcon.transform.DOScale(0, 0);
        }

        if (StableDataKit.getRated())
        {
            rateIcon.transform.DOScale(0, 0);
        }
    }

}
