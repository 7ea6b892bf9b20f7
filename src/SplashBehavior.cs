/*
 * Shows a splash screen. It loads the language and saved data and hides word8 when the channel
 * name is "huaweiapp". It then fades the black mask out over 1 second, waits 0.5, fades it back in
 * over 1 second and chooses the next scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashBehavior : MonoBehaviour
{
    public GameObject blackMask;
    public GameObject word8;
    
    void Start()
    {
        LanguageKit.readLanguage();

     
        InGameData.LoadStoredData();

        if (AdsManager.getChannelName() == "huaweiapp")
        {
            word8.transform.DOScale(0, 0);
        }
           
            
        Sequence s = DOTween.Sequence();

        s.Append(blackMask.GetComponent<SpriteRenderer>().DOFade(0, 1));
        s.AppendInterval(0.5f);
        s.Append(blackMask.GetComponent<SpriteRenderer>().DOFade(1, 1));
        s.AppendCallback((() =>
        {
            AdsManager.checkPay();


            // LoadScene completes on a later frame, so the guide bookkeeping below still runs in
            // this callback; a first entry starts GameScene at theme 1, stage 1.
            if (StableDataKit.getFirstEnterGame())
            {
         
                InGameData.currentTheme = 1;

                InGameData.currentStage = 1;
            
                SceneManager.LoadScene("GameScene");

                if (InGameData.guideProgress < 1)
                {
                    AdsManager.umengJishu("guide1");
                    InGameData.guideProgress = 1;
                    StableDataKit.saveGuideStaff();
                }
            }
            else
            {
                SceneManager.LoadScene("OpenScene");
            }
        }));
    }
}
