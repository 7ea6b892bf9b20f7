/*
 * Promotion panel. Start shows only the icon for the current language, sizes the scroll view from
 * the canvas, loads the App prefab and builds one entry per AppInfo once PromoteAppManager reports
 * a finished request. If that reply has not arrived yet, IconDidClick builds the list later; it
 * then scales bg to 1 over 0.4 s, and CloseDidClick scales it back to 0. A PromoteAppManager must
 * already exist, since Manager is read without a null check.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PromoteAppCanvas : MonoBehaviour {
    public GameObject bg;
    public GameObject iconCN;
    public GameObject iconEN;

    public GameObject scrollView;
    public GameObject contentView;

    private GameObject appPrefab;

    private bool isInit = false;

    // Start is called before the first frame update
    void Start() {
        if (LanguageKit.languageSuffix == "en") {
            iconCN.SetActive(false);
        }
        else {
            iconEN.SetActive(false);
        }
        float Wid = GetComponent<RectTransform>().rect.width;
        float Hei = GetComponent<RectTransform>().rect.height;
        // Margins of 400 and 200; e.g. a 1080x1920 canvas gives a 680x1720 view.
        scrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(Wid - 400, Hei - 200);
        appPrefab = Resources.Load<GameObject>("FenvitorKit/PromoteKit/App");
        InitPromotePage();
    }

    // Update is called once per frame
    void Update() {

    }

    private void InitPromotePage() {
        // When the request is not ready, isInit stays false, so a later icon click tries again.
        if (PromoteAppManager.Manager.CheckRequestStatus()) {
            isInit = true;
            contentView.GetComponent<RectTransform>().sizeDelta = scrollView.GetComponent<RectTransform>().sizeDelta;
            Debug.Log(PromoteAppManager.Manager.appInfoList.Count);

            for (int i = 0; i < PromoteAppManager.Manager.appInfoList.Count; i++) {
                AppInfo app = PromoteAppManager.Manager.appInfoList[i];
                GameObject appObj = Instantiate(appPrefab);
                appObj.transform.SetParent(contentView.transform);
                // SetParent keeps the world transform by default, which can change the local
                // scale, so it is reset to 1.
                appObj.GetComponent<RectTransform>().localScale = new Vector3(1, 1);
                appObj.GetComponent<PromoteAppBehaviour>().SetAppBehaviour(app);
            }
        }
    }

    public void IconDidClick() {
        if (PromoteAppManager.Manager.CheckRequestStatus()) {
            if (isInit) {
                ShowPromotePage();
            } else {
                InitPromotePage();
                ShowPromotePage();
            }
        }
    }

    public void CloseDidClick() {
        HidePromotePage();
    }

    private void ShowPromotePage() {
        bg.GetComponent<RectTransform>().DOScale(1, 0.4f);
    }

    private void HidePromotePage() {
        bg.GetComponent<RectTransform>().DOScale(0, 0.4f);
    }

}
