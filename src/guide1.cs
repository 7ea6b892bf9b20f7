/*
 * Shows a two-step tutorial: g1 and g2 start hidden, step1 shows g1 with hand1 looping along a
 * fixed path, and step2 destroys g1 and does the same with g2 and hand2. Each step raises
 * guideProgress and saves it only if the stored value was lower, so each umengJishu report runs
 * once.
 */
using DG.Tweening;
using UnityEngine;

public class guide1 : MonoBehaviour
{

    public GameObject g1;
    public GameObject g2;

    public GameObject hand1;
    public GameObject hand2;
    // Start is called before the first frame update
    void Start()
    {
        g1.transform.localScale = Vector3.zero;
        g2.transform.localScale = Vector3.zero;
    }

    public void step1()
    {
        if(InGameData.guideProgress < 2){
            AdsManager.umengJishu("guide21");
            InGameData.guideProgress = 2;
            StableDataKit.saveGuideStaff();
        }

        g1.transform.localScale = Vector3.one;


        // The 0 s move snaps the hand to the start of each loop, and it then glides over 1 s.
        Sequence mySeq = DOTween.Sequence();
        mySeq.Append(hand1.transform.DOMove(new Vector3(-4.01f,-7.38f,0f),0f));
        mySeq.Append(hand1.transform.DOMove(new Vector3(-1.02f,2.82f,0f),1f));
        mySeq.SetLoops(-1);


        if(InGameData.guideProgress < 3){
            AdsManager.umengJishu("guide22");
            InGameData.guideProgress = 3;
            StableDataKit.saveGuideStaff();
        }
    }


    public void step2(){
        GameObject.DestroyImmediate(this.g1);
        g2.transform.localScale = Vector3.one;

        
        Sequence mySeq = DOTween.Sequence();
        mySeq.Append(hand2.transform.DOMove(new Vector3(4.88f,-8.39f,0f),0f));
        mySeq.Append(hand2.transform.DOMove(new Vector3(1.8f,5.69f,0f),1f));
        mySeq.SetLoops(-1);

        if(InGameData.guideProgress < 4){
            AdsManager.umengJishu("guide23");
            InGameData.guideProgress = 4;
            StableDataKit.saveGuideStaff();
        }
    }
}
