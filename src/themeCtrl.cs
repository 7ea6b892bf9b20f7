/*
 * Sets up the theme menu scene: on start it fades in, shows the "main" banner and hides native
 * ads. Every frame it then adds elapsed time and shows the banner again once the total exceeds
 * bannerReplaceIntervalMax, restarting the count.
 */
using UnityEngine;
using DG.Tweening;

public class themeCtrl : MonoBehaviour
{
    bool enableBannerReplace;
    float bannerReplaceInterval;
    // Start is called before the first frame update
    void Start()
    {
        TransitionManager.SceneTransIn(0.5f, null);


        AdsManager.playBanner("main");
        enableBannerReplace = true;
        bannerReplaceInterval = 0;

        AdsManager.hideNative();
    }

    // Update is called once per frame
    void Update()
    {
        if (enableBannerReplace)
        {
            bannerReplaceInterval += Time.deltaTime;
            if (bannerReplaceInterval > AdsManager.bannerReplaceIntervalMax)
            {
                AdsManager.playBanner("main");
                bannerReplaceInterval = 0;
            }
        }
    }
}
