/*
 * Shows one day of the sign-in streak. Start finds the gift, lock, check and cansign children and
 * hides all but the gift. It then shows one icon, chosen by comparing idx with
 * InGameData.signLevel and by whether today is already signed. DailyTask sends sign through
 * SendMessage, and sign animates the day being claimed.
 */
using DG.Tweening;
using UnityEngine;

public class taskItem : MonoBehaviour
{ 
    public int idx;

    private GameObject iconGift;
    private GameObject iconLock;
    private GameObject iconCheck;
    private GameObject iconSignable;

    private float originGiftY;

    void Start()
    {
        iconGift = transform.Find("gift").gameObject;
        iconLock = transform.Find("lock").gameObject;
        iconCheck = transform.Find("check").gameObject;
        iconSignable = transform.Find("cansign").gameObject;

        // World y kept so the gift can be snapped back after its rise.
        originGiftY = iconGift.transform.position.y;

        iconLock.transform.localScale = Vector3.zero;
        iconCheck.transform.localScale = Vector3.zero;
        iconSignable.transform.localScale = Vector3.zero;
        
        
        System.DateTime dt = System.DateTime.Now;

        int today = dt.Year * 10000 + dt.Month * 100 + dt.Day;
        // With signLevel 2 and no sign-in today, idx 1 and 2 show check, idx 3 shows cansign, and
        // idx 4 and 5 show lock; once today is signed, idx 3 shows lock too.
        if (today > InGameData.lastSignDay)
        {
            if (idx <= InGameData.signLevel) //已领取状态
            {
                iconCheck.transform.localScale = Vector3.one;
            }
            else if (idx == InGameData.signLevel + 1) //还差一天
            {
                iconSignable.transform.localScale = Vector3.one;
            }
            else //还差2天及以上
            {
                iconLock.transform.localScale = Vector3.one;
            }
        }
        else
        {
            if (idx <= InGameData.signLevel) //已领取状态
            {
                iconCheck.transform.localScale = Vector3.one;
            }
            else 
            {
                iconLock.transform.localScale = Vector3.one;
            }
        }
        
    }

    public void sign()
    {
        iconSignable.transform.DOScale(0, 0);
        
        Sequence checkSeq = DOTween.Sequence();
        checkSeq.AppendInterval(0.5f);
        checkSeq.Append(iconCheck.transform.DOScale(3, 0));
        checkSeq.Append(iconCheck.transform.DOScale(1, 1));

        // Timing from the call: the fade runs from 0.5 to 1.8 s and the rise ends at 1.5 s; after
        // the 0.4 s wait the gift snaps back at 1.9 s and its alpha returns to 1, after the fade
        // has ended.
        Sequence giftMoveSeq = DOTween.Sequence();
        giftMoveSeq.AppendInterval(0.5f);
        giftMoveSeq.AppendCallback((() =>
        {
            iconGift.GetComponent<SpriteRenderer>().DOFade(0, 1.3f);
        }));
        giftMoveSeq.Append(iconGift.transform.DOMoveY(originGiftY + 1, 1));
        giftMoveSeq.AppendInterval(0.4f);
     
        giftMoveSeq.Append(iconGift.transform.DOMoveY(originGiftY , 0));
        giftMoveSeq.Append(iconGift.GetComponent<SpriteRenderer>().DOFade(1, 0));

    }
}
