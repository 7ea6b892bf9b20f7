/*
 * Rotates GameCtrl's last selected piece while the pointer drags on this object, and does nothing
 * when no piece is selected. A press records the pointer position, the piece and its rotation, and
 * parents the ruller object to the piece; each drag then sets the rotation to the start angle plus
 * the turn of the pointer around the piece centre.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotateTouch : EventTrigger
{
    private Vector3 touchStartPointerPos;

    private GameObject piece;
    private Vector3 startRotation;

    private GameCtrl ctrl;

    private GameObject ruller;

    void Start()
    {
        ctrl = GameObject.Find("GameCtrl").GetComponent<GameCtrl>();
        ruller = GameObject.Find("ruller");
        // The ruller is parked at (50,50,0) while unused.
        ruller.transform.position=new Vector3(50,50,0);
    }

    public override void OnDrag(PointerEventData data)
    {
        if(ctrl.getLastSelectedPiece() == null)return;

        //calc pointer degree
        Vector3 touchEndPointerPos = Camera.main.ScreenToWorldPoint(new Vector3(data.position.x,data.position.y,0));
        touchEndPointerPos.z=0;

        //calc piece touch down degree
        Vector3 startDir = touchStartPointerPos - piece.transform.position;
        Vector3 endDir = touchEndPointerPos - piece.transform.position;
        
        // Signed degrees, counter-clockwise positive: a start direction of (1,0) and a current
        // direction of (0,1) give +90, so a piece starting at 30 goes to 120.
        float finalAngle = Vector2.SignedAngle(startDir,endDir);

        piece.transform.rotation = Quaternion.Euler(0, 0, startRotation.z + finalAngle);
        
        AdsManager.resetChapingTime();
    }   

    public override void OnPointerDown(PointerEventData eventData){
        if(ctrl.getLastSelectedPiece() == null)return;

        Vector3 dpos = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x,eventData.position.y,0));
        dpos.z = 0;

        touchStartPointerPos = dpos;
        piece = ctrl.getLastSelectedPiece();
        startRotation = piece.transform.rotation.eulerAngles;

        ruller.transform.parent = piece.transform;
        ruller.transform.localPosition = Vector3.zero;  

        ruller.transform.localRotation = Quaternion.Euler(Vector3.zero);

        AdsManager.resetChapingTime();
    }

    public override void OnPointerUp(PointerEventData eventData){
        if(ctrl.getLastSelectedPiece() == null)return;

        // The ruller is parked before it is unparented, because clearing the parent keeps its
        // world position.
        ruller.transform.position = new Vector3(50,50,0);
        ruller.transform.parent = null;        
        
        ctrl.checkProgress();

        AdsManager.resetChapingTime();
    }
}
