using UnityEngine;
using DG.Tweening;

public class themeUI : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void backClick()
    {
        // Leaves for the open scene and resets the chaping timer.
        TransitionManager.TransToScene("OpenScene", 0.5f);
        AdsManager.resetChapingTime();
    }
}
