/*
 * Drives the selectable level tiles of a menu. sspItem is used for stages of a special theme, and
 * stageItem for regular theme stages. Each tile's initItem compares its position with saved
 * progress in InGameData and picks one of three looks: new, locked or completed. It shows these by
 * scaling badge objects to zero or one, and it records the lock flag that click checks. click
 * ignores locked tiles; otherwise it plays a select sound and a short pulse tween, and only after
 * the pulse does it store the chosen stage and start the game or an ad.
 */
using DG.Tweening;
using UnityEngine;

public class sspItem : MonoBehaviour
{
    public GameObject icon;
    public GameObject questionMark;
    public GameObject new_cn;
    public GameObject new_en;
    public GameObject iconLock;
    public GameObject ribon1, ribon2;
    int theme, stage;
    bool isLock = true;

    public void initItem(int sspstage)
    {
        theme = StaticData.sspThemeCode;
        stage = sspstage;

        icon.GetComponent<SpriteRenderer>().sprite = PicLoader.getPic("icon_ssp_" + stage);

        // Special stages unlock through regular progress: completedStage divided by maxStageCnt,
        // using integer division, counts fully finished themes. For example, with maxStageCnt 20
        // and completedStage 45 the result is 2, so stage 3 is locked and stages 1 and 2 are open.
        if (stage> InGameData.completedStage / StaticData.maxStageCnt)
        {
            setNew(false);
            setLock(true);
            setCompelete(false);
        }
        else
        {
            // Among unlocked special stages, those beyond completedSspStage show the new badge,
            // and the rest count as completed.
            if(stage>InGameData.completedSspStage)
            {
                setNew(true);
                setLock(false);
                setCompelete(false);
            }
            else
            {
                setNew(false);
                setLock(false);
                setCompelete(true);
            }
        }

        // Loops endlessly, using zero-duration scales to swap which ribbon is shown every 0.3
        // seconds: ribon2 appears first, then ribon1.
        Sequence seq = DOTween.Sequence();
        seq.Append(ribon1.transform.DOScale(0, 0));
        seq.Append(ribon2.transform.DOScale(1, 0));
        seq.AppendInterval(0.3f);
        seq.Append(ribon1.transform.DOScale(1, 0));
        seq.Append(ribon2.transform.DOScale(0, 0));
        seq.AppendInterval(0.3f);
        seq.SetLoops(-1);
    }

    /// <summary>
    /// Chooses the badge by resource language suffix: the Chinese badge for "cn" and the English
    /// badge for any other suffix. Passing false hides both.
    /// </summary>
    public void setNew(bool isnew)
    {
        if (isnew == false)
        {
            new_cn.transform.localScale = Vector3.zero;
            new_en.transform.localScale = Vector3.zero;
        }
        else
        {
            if (LanguageKit.getResSuffix() == "cn")
            {
                new_cn.transform.localScale = Vector3.one;
                new_en.transform.localScale = Vector3.zero;
            }
            else
            {
                new_cn.transform.localScale = Vector3.zero;
                new_en.transform.localScale = Vector3.one;

            }
        }
    }

    public void setLock(bool islock)
    {
        isLock = islock;
        if (islock == false)
        {
            iconLock.transform.localScale = Vector3.zero;
        }
        else
        {
            iconLock.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Passing true hides the question mark. Passing false changes nothing, so it never brings back
    /// a question mark that is already hidden.
    /// </summary>
    public void setCompelete(bool isComp)
    {
        if (isComp == false)
        {
            return;
        }
        else
        {
            questionMark.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// isLock starts true, so a tile whose lock was never cleared through setLock(false) ignores
    /// clicks.
    /// </summary>
    public void click()
    {
        if (isLock)
        {
            return;
        }

        GameObject.Find("audioSelect").GetComponent<AudioSource>().Play();

        Sequence seq = DOTween.Sequence();
        seq.Append(this.gameObject.transform.DOScale(1.1f, 0.2f));
        seq.Append(this.gameObject.transform.DOScale(1f, 0.2f));
        // Runs once the two 0.2-second scale steps finish. If the "incentive_ad_2" switch is off,
        // the click ends here with only the sound and pulse.
        seq.AppendCallback(() =>
        {


            if (AdsManager.getSwitch("incentive_ad_2") == false)
            {
                return;
            }

            // Special stages already completed load GameScene directly. Unfinished ones store the
            // same selection, set jiliType to 6 and then call playJili instead of changing scene.
            if (stage<= InGameData.completedSspStage)
            {
                InGameData.currentTheme = StaticData.sspThemeCode;
                InGameData.currentStage = stage;
                TransitionManager.TransToScene("GameScene", 0.5f);
            }
            else
            {
                InGameData.currentTheme = StaticData.sspThemeCode;
                InGameData.currentStage = stage;
                AdsManager.jiliType = 6;
                AdsManager.playJili("special");
            }
           

        });
    }


}

/// <summary>
/// Regular stage tile; unlike sspItem, it also shows a stage number and a completed badge.
/// </summary>
public class stageItem : MonoBehaviour
{
    public GameObject icon;
    public GameObject questionMark;
    public GameObject complete;
    public GameObject new_cn;
    public GameObject new_en;
    public GameObject iconLock;
    public GameObject number;
    int theme, stage;
    bool isLock = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void initItem(int theme, int stage)
    {
        this.theme = theme;
        this.stage = stage;

        setNumber(this.stage);

        icon.GetComponent<SpriteRenderer>().sprite = PicLoader.getPic("icon_s"+theme+"_"+stage);

        // Turns the 1-based theme and stage into a 0-based overall index to compare with
        // completedStage. For example, theme 2 and stage 3 with maxStageCnt 20 give 22. That tile
        // is new when completedStage is 22, completed when it is larger, and locked when it is
        // smaller.
        int level = (this.theme - 1) * StaticData.maxStageCnt + (this.stage - 1);

        if(level == InGameData.completedStage)
        {
            setNew(true);
            setLock(false);
            setCompelete(false);
        }
        else
        {
            if(level<InGameData.completedStage)
            {
                setNew(false);
                setLock(false);
                setCompelete(true);
            }
            else
            {
                setNew(false);
                setCompelete(false);
                setLock(true);
            }
        }
    }

    public void setNumber(int lvl)
    {
        // SendMessage calls any setNumber method on the number object's components; with Unity's
        // default options it logs an error if none exists.
        number.SendMessage("setNumber", lvl);
    }

    public void setNew(bool isnew)
    {
        if(isnew == false)
        {
            new_cn.transform.localScale = Vector3.zero;
            new_en.transform.localScale = Vector3.zero;
        }
        else
        {
            if(LanguageKit.getResSuffix() == "cn")
            {
                new_cn.transform.localScale = Vector3.one;
                new_en.transform.localScale = Vector3.zero;
            }
            else
            {
                new_cn.transform.localScale = Vector3.zero;
                new_en.transform.localScale = Vector3.one;

            }
        }
    }


    /// <summary>
    /// Unlike sspItem's version, false actively hides the completed badge.
    /// </summary>
    public void setCompelete(bool isComp)
    {
        if(isComp == false)
        {
            complete.transform.localScale = Vector3.zero;
        }
        else
        {
            questionMark.transform.localScale = Vector3.zero;
            complete.transform.localScale = Vector3.one;
        }
    }

    public void setLock(bool islock)
    {
        isLock = islock;
        if(islock == false)
        {
            iconLock.transform.localScale = Vector3.zero;
        }
        else
        {
            iconLock.transform.localScale= Vector3.one;
        }
    }

    public void click()
    {
        if(isLock)
        {
            return;
        }

        GameObject.Find("audioSelect").GetComponent<AudioSource>().Play();

        Sequence seq = DOTween.Sequence();
        seq.Append(this.gameObject.transform.DOScale(1.1f, 0.2f));
        seq.Append(this.gameObject.transform.DOScale(1f, 0.2f));
        // After the pulse, regular stages always load GameScene without any ad check.
        seq.AppendCallback(() =>
        {

            InGameData.currentTheme = theme;
            InGameData.currentStage = stage;
            TransitionManager.TransToScene("GameScene", 0.5f);
        });
    }
}
