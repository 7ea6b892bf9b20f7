/*
 * Persistent scene-fade helper whose first child is an Image panel. TransToScene fades the panel
 * in to opaque and then loads the scene. The new scene calls SceneTransIn to fade it back out,
 * hide it and run an optional callback. Both methods rely on Awake having set transPanel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class TransitionManager : MonoBehaviour {
    private static TransitionManager _manager;
    public static GameObject transPanel;

    public delegate void TransCallback();

    void Awake() {
        _manager = this;
        DontDestroyOnLoad(this.gameObject);
        // Child 0 must carry an Image, because both fades call GetComponent<Image>().
        transPanel = transform.GetChild(0).gameObject;
        transPanel.SetActive(false);
    }

    // Start is called before the first frame update
    void Start() {

    }

    public static void TransToScene(string sceneName, float duration = .5f) {
        transPanel.SetActive(true);
        transPanel.GetComponent<Image>().DOFade(1, duration).OnComplete(() =>
        {
            // The load starts only after the fade to opaque completes.
            SceneManager.LoadScene(sceneName);
        });

    }

    public static void SceneTransIn(float duration = .5f, TransCallback callback = null) {
        transPanel.SetActive(true);
        transPanel.GetComponent<Image>().DOFade(0, duration).OnComplete(() =>
        {
            transPanel.SetActive(false);
            if (callback != null)
                callback();
        });
    }
}
