/*
 * Event trigger that overrides its event handlers with empty bodies and never calls the base
 * versions. The entries configured on the EventTrigger component therefore never run. Because this
 * object still implements each handler interface, the event system stops here and does not pass
 * these events on to parent objects.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EmptyTouch : EventTrigger {
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public override void OnBeginDrag(PointerEventData eventData) {

    }

    public override void OnCancel(BaseEventData eventData) {

    }

    public override void OnDeselect(BaseEventData eventData) {

    }

    public override void OnDrag(PointerEventData eventData) {

    }

    public override void OnDrop(PointerEventData eventData) {

    }

    public override void OnEndDrag(PointerEventData eventData) {

    }

    public override void OnInitializePotentialDrag(PointerEventData eventData) {

    }

    public override void OnMove(AxisEventData eventData) {

    }

    /// <summary>
    /// Clicks, like every other event here, are swallowed rather than forwarded to a parent
    /// handler.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData) {

    }

    public override void OnPointerDown(PointerEventData eventData) {

    }

    public override void OnPointerEnter(PointerEventData eventData) {

    }

    public override void OnPointerExit(PointerEventData eventData) {

    }

    public override void OnPointerUp(PointerEventData eventData) {

    }

    public override void OnScroll(PointerEventData eventData) {

    }

    public override void OnSelect(BaseEventData eventData) {

    }

    public override void OnSubmit(BaseEventData eventData) {

    }

    public override void OnUpdateSelected(BaseEventData eventData) {

    }
}
