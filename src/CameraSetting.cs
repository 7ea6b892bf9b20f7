/*
 * Sets the attached orthographic camera's size once at start, fitting either the design width or
 * the design height to the screen.
 */
using UnityEngine;

public class CameraSetting : MonoBehaviour {
    public int type = 1;
    public float designWidth = 1668f;
    public float designHeight = 3614f;
    void Start() {
        if (type == 0) {
            float winH = Screen.height;
            float winW = Screen.width;
            float ratio = winW * 1.0f / winH;

            // Width fit: the visible width becomes designWidth/100; e.g. 1080x1920 gives ratio
            // 0.5625, so 1668/2/0.5625/100 ≈ 14.83.
            float size = designWidth / 2 / ratio / 100f;
            GetComponent<Camera>().orthographicSize = size;
        } else {
            // Any type other than 0 fits height: 3614/2/100 = 18.07.
            float size = (designHeight / 2f) / 100f;
            GetComponent<Camera>().orthographicSize = size;
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
