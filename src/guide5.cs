/*
 * A three-step tutorial built like guide1: g1 to g3 start hidden, and each step shows one panel,
 * destroys the previous one and loops its hand between two fixed points. guideProgress climbs
 * through 6 to 9, and each value is saved and reported only when the stored progress is lower, so
 * replays report nothing.
 */
using DG.Tweening;
using UnityEngine;

public class guide5 : MonoBehaviour
{
    public GameObject g1;
    public GameObject g2;
    public GameObject g3;

    public GameObject hand1;
    public GameObject hand2;
    public GameObject hand3;
    // Start is called before the first frame update
    void Start()
    {
        g1.transform.localScale = Vector3.zero;
        g2.transform.localScale = Vector3.zero;
        g3.transform.localScale = Vector3.zero;
    }

    public void step1()
    {
        // If the stored progress is already 6 or more, nothing is reported or saved here.
        if(InGameData.guideProgress < 6){
            AdsManager.umengJishu("guide31");
            InGameData.guideProgress = 6;
            StableDataKit.saveGuideStaff();
        }

        g1.transform.localScale = Vector3.one;

        // Each loop snaps hand1 to its start with a 0 s move, then glides it to the end over 1 s,
        // forever.
        Sequence mySeq = DOTween.Sequence();
        mySeq.Append(hand1.transform.DOMove(new Vector3(-2.4f,-5.98f,0f),0f));
        mySeq.Append(hand1.transform.DOMove(new Vector3(0.07f,5.43f,0f),1f));
        mySeq.SetLoops(-1);


        if(InGameData.guideProgress < 7){
            AdsManager.umengJishu("guide32");
            InGameData.guideProgress = 7;
            StableDataKit.saveGuideStaff();
        }
    }


    public void step2(){
        // DestroyImmediate removes g1 at once, so the old panel is gone before g2 appears.
        GameObject.DestroyImmediate(this.g1);
        g2.transform.localScale = Vector3.one;
        
        Sequence mySeq = DOTween.Sequence();
        mySeq.Append(hand2.transform.DOMove(new Vector3(4.49f,-6.55f,0f),0f));
        mySeq.Append(hand2.transform.DOMove(new Vector3(0.34f,2.23f,0f),1f));
        mySeq.SetLoops(-1);

        if(InGameData.guideProgress < 8){
            AdsManager.umengJishu("guide33");
            InGameData.guideProgress = 8;
            StableDataKit.saveGuideStaff();
        }
    }

    public void step3(){
        GameObject.DestroyImmediate(this.g2);
        g3.transform.localScale = Vector3.one;
        
        Sequence mySeq = DOTween.Sequence();
        mySeq.Append(hand3.transform.DOMove(new Vector3(6.44f,1.6f,0f),0f));
        mySeq.Append(hand3.transform.DOMove(new Vector3(3.97f,-1.92f,0f),1f));
        mySeq.SetLoops(-1);

        if(InGameData.guideProgress < 9){
            AdsManager.umengJishu("guide34");
            InGameData.guideProgress = 9;
            StableDataKit.saveGuideStaff();
        }
    }
}
