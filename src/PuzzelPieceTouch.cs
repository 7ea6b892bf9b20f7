/*
 * Lets a puzzle piece be dragged under the pointer. On press it becomes GameCtrl's last selected
 * piece and its position is saved; while it is dragged over the answer area, GameCtrl's
 * setSprToAnswer receives its sprite, and elsewhere the sorting captured in Start is restored. On
 * release GameCtrl places it in or out of the answer area, or else it slides back to where the
 * press began, and checkProgress runs in every case.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;


public class PuzzelPieceTouch : EventTrigger
{
    private Vector3 touchStartPos,originPos;


    private string originSortLayer;
    private int originSortIdx;

    private SpriteRenderer spr;
    private GameCtrl ctrl;

    private AudioSource audioPick;
    private AudioSource audioPut;

    void Start()
    {
        audioPick = GameObject.Find("audioPick").GetComponent<AudioSource>();
        audioPut = GameObject.Find("audioPut").GetComponent<AudioSource>();

        ctrl = GameObject.Find("GameCtrl").GetComponent<GameCtrl>();
        spr = this.GetComponent<SpriteRenderer>();

        originPos = this.transform.position;
        originSortLayer = spr.sortingLayerName;
        originSortIdx = spr.sortingOrder;
    }

    public override void OnDrag(PointerEventData data)
    {
        // move
        Vector3 dpos = Camera.main.ScreenToWorldPoint(new Vector3(data.position.x,data.position.y,0));
        // Forcing z to 0 keeps the piece on the 2D plane whatever depth the camera conversion
        // returns.
        dpos.z = 0;
        this.transform.position = dpos;
        
        if(ctrl.isAnswerBoundsContains(this.GetComponent<Collider2D>().bounds)){
            ctrl.setSprToAnswer(this.name, spr);
        }else{
            spr.sortingLayerName = originSortLayer;
            spr.sortingOrder = originSortIdx;
        }

        AdsManager.resetChapingTime();
    }
    
    public override void OnPointerDown(PointerEventData eventData){
        touchStartPos = this.transform.position;

        ctrl.setLastSelectedPiece(this.gameObject);

        audioPick.Play();

        AdsManager.resetChapingTime();
    }

    public override void OnPointerUp(PointerEventData eventData){
        audioPut.Play();        

        if(ctrl.isAnswerBoundsContains(this.GetComponent<Collider2D>().bounds)){
            ctrl.inAnswerArea(this.gameObject);
        }else if(ctrl.isPuzzelBoundsContains(this.GetComponent<Collider2D>().bounds)){
            ctrl.outAnswerArea(this.gameObject);
        }else{
            // Outside both areas the piece returns to its press position in 0.2 s.
            transform.DOMove(touchStartPos,0.2f);
        }
        
        ctrl.checkProgress();

        AdsManager.resetChapingTime();
    }

}
