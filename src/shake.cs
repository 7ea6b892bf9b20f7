/*
 * Waits delay seconds, wiggles the object between +angle and -angle six times at 0.1 s each,
 * returns it to 0 and repeats forever.
 */
using DG.Tweening;
using UnityEngine;

public class shake : MonoBehaviour
{
    public float angle = 10;
    public float delay = 3;
    // Start is called before the first frame update
    void Start()
    {
        Sequence mySeq = DOTween.Sequence();
        mySeq.AppendInterval(delay);
        mySeq.Append(transform.DORotate(new Vector3(0,0,angle),0.1f));
        mySeq.Append(transform.DORotate(new Vector3(0,0,-angle),0.1f));
        mySeq.Append(transform.DORotate(new Vector3(0,0,angle),0.1f));
        mySeq.Append(transform.DORotate(new Vector3(0,0,-angle),0.1f));
        mySeq.Append(transform.DORotate(new Vector3(0,0,angle),0.1f));
        mySeq.Append(transform.DORotate(new Vector3(0,0,-angle),0.1f));
        mySeq.Append(transform.DORotate(new Vector3(0,0,0),0.1f));

        // The delay sits inside the loop, so with the defaults each cycle is 3 + 0.7 = 3.7 s.
        mySeq.SetLoops(-1);
    }
}
