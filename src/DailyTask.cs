/*
 * Runs the daily sign-in panel. Start sets the reward for the next claim from the stored sign
 * level, restarts a finished five-day streak, and opens the panel after one second if no sign-in
 * has happened today. Days are compared as integers built as year*10000 + month*100 + day, and the
 * last sign-in day is kept in InGameData.lastSignDay. A plain claim calls sign, which advances
 * InGameData.signLevel, records today, animates the matching day object and saves. The doubled
 * claim passes the reward to AdsManager instead of calling sign.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DailyTask : MonoBehaviour
{
    public GameObject openElement;
    public GameObject dailyView;
    public GameObject board;

    public GameObject btnDailyBack;
    public GameObject btnDaily;

    public GameObject hintGroup;


    public GameObject day1;
    public GameObject day2;
    public GameObject day3;
    public GameObject day4;
    public GameObject day5;

    /// <summary>
    /// Filled in Start in day order, so index n holds the object for streak day n+1; sign depends
    /// on that order.
    /// </summary>
    private List<GameObject> dayList = new List<GameObject>();
    
    public GameObject btnLq;

    public GameObject btnDoubleLq;

    /// <summary>
    /// Set once in Start: level 0 gives 1, levels 1 to 3 give 2 and level 4 gives 3; a negative
    /// level leaves it at 0.
    /// </summary>
    private int giftBase;
    
    private bool isDailyOpen;

    void Start()
    {
        dailyView.transform.DOScale(0, 0);
        board.GetComponent<SpriteRenderer>().DOFade(0, 0);
        btnDailyBack.SetActive(false);
        
        //初始化dayList
        dayList.Add(day1);
        dayList.Add(day2);
        dayList.Add(day3);
        dayList.Add(day4);
        dayList.Add(day5);
        
        //初始化签到奖励
        if (InGameData.signLevel == 0)
        {
            giftBase = 1;
        }else if (InGameData.signLevel == 4)
        {
            giftBase = 3;
        }else if (InGameData.signLevel > 0)
        {
            giftBase = 2;
        }
        
        // Level 5 first takes the branch that gives 2, then is reset here to 0 and saved, so a
        // finished streak starts again at day one with reward 1.
        if (InGameData.signLevel == 5)
        {
            InGameData.signLevel = 0;
            InGameData.saveStoredData();
            giftBase = 1;
        }

        
        DateTime dt = DateTime.Now;

        // Month 3, day 7 adds 307, so any later day gives a larger integer and the greater-than
        // test means no sign-in yet today.
        int today = dt.Year * 10000 + dt.Month * 100 + dt.Day;

        if (today > InGameData.lastSignDay)
        {
            Sequence s = DOTween.Sequence();
            s.AppendInterval(1);
            s.AppendCallback((() =>
            {
                btnDailyClick();
            }));
        }


    }

    public void showDailyView()
    {
        if (!AdsManager.getSwitch("incentive_ad_2"))
        {
            hintGroup.transform.DOScale(0,0);
        }
        openElement.transform.DOScale(0, 0.2f);
        dailyView.transform.DOScale(1, 0.3f);
        board.GetComponent<SpriteRenderer>().DOFade(1, 0.7f);
        btnDailyBack.SetActive(true);


        DateTime dt = DateTime.Now;
        int today = dt.Year * 10000 + dt.Month * 100 + dt.Day;
        if (today <= InGameData.lastSignDay)
        {
            btnLq.transform.localScale = Vector3.zero;
            btnDoubleLq.transform.localScale = Vector3.zero;
        }
    }


    public void hideDailyView()
    {
        dailyView.transform.DOScale(0, 0.3f);
        openElement.transform.DOScale(1, 0.3f);
        board.GetComponent<SpriteRenderer>().DOFade(0, 0.4f);
        btnDailyBack.SetActive(false);
    }

    public void btnDailyClick()
    {
        if (isDailyOpen)
        {
            isDailyOpen = false;
            hideDailyView();
            btnDaily.transform.DOMoveY(-2.18f,0.2f);
            return;
        }

        isDailyOpen = true;
        showDailyView();
        btnDaily.transform.DOMoveY(-12.3f,0.2f);
    }


    public void sign()
    {
        DateTime dt = DateTime.Now;
        int today = dt.Year * 10000 + dt.Month * 100 + dt.Day;
        
        InGameData.signLevel+= 1;
        InGameData.lastSignDay = today;
        
        // After the increment, level 1 selects day1 and level 5 selects day5; SendMessage runs
        // that object's sign method.
        dayList[InGameData.signLevel - 1].SendMessage("sign");
        
        InGameData.saveStoredData();
        
        // lastSignDay was just set to today, so this test holds and both claim buttons are hidden
        // after every sign.
        if (today <= InGameData.lastSignDay)
        {
            btnLq.transform.localScale = Vector3.zero;
            btnDoubleLq.transform.localScale = Vector3.zero;
        }
    }


    public void taskGetClick()
    {
        DateTime dt = DateTime.Now;
        int today = dt.Year * 10000 + dt.Month * 100 + dt.Day;
        if (today <= InGameData.lastSignDay)
        {
            return;
        }
        sign();
        
        GameObject.Find("sdkCanvas").SendMessage("showFahuo",giftBase);
        

    }


    public void taskDoubleClick()
    {
        DateTime dt = DateTime.Now;
        int today = dt.Year * 10000 + dt.Month * 100 + dt.Day;
        if (today <= InGameData.lastSignDay)
        {
            return;
        }

        // Does not sign here; it only hands AdsManager twice giftBase with type 7 and starts
        // playJili with "signin".
        AdsManager.taskGiftCnt = giftBase * 2;
        AdsManager.jiliType = 7;
        AdsManager.playJili("signin");

    }
}
