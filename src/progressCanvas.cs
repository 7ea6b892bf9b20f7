/*
 * Shows stage progress: the text gives completedStage, or the cleared label once
 * maxGeneralStageCnt is reached, and the bar fills by completedStage / maxGeneralStageCnt, so 30
 * of 120 gives 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class progressCanvas : MonoBehaviour
{
    public Text progresstext;

    public Image progressfull;


    // Start is called before the first frame update
    void Start()
    {
        if (InGameData.completedStage >= StaticData.maxGeneralStageCnt)
        {
            progresstext.text = "已通关";
        }
        else
        {
            progresstext.text = "第 " + InGameData.completedStage + " 关";
        }

        progressfull.fillAmount = InGameData.completedStage *1f/ StaticData.maxGeneralStageCnt;
    }

 
}
