/*
 * Builds and scrolls a vertical level map. Awake loads three atlases, and because it runs before
 * Start, the rows that Start creates can already look up their sprites. Start stacks a header,
 * rows of three stage items and one extra item for each chapter under ScrollParent, then a closing
 * item, and records the total height. It then scrolls to the row after the last completed stage.
 * During a drag the pointer events move ScrollParent directly, on release they ease it back inside
 * the limits, and a press without a drag counts as a click on an item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ScrollTouch : EventTrigger
{
    float minY;
    float maxY;

    float scrollHeight;

    GameObject scrollParent;


    float gapYchapter = 4;
    float gapYstage = 6;
    bool isDrag = false;

    float lastTouchY;

    /// <summary>
    /// Local x of the left, middle and right stage in each row of three.
    /// </summary>
    List<float> itemPosX = new List<float> {-5.45f, 0, 5.45f};


    private void Awake()
    {
        PicLoader.loadAtlas("Scenes/themescene/theme1");
        PicLoader.loadAtlas("Scenes/themescene/theme5");
        PicLoader.loadAtlas("Scenes/themescene/themepub");
        
    }

    void Start()
    {
        UnityEngine.Object stageItemPref = Resources.Load("Scenes/themescene/stageItemPref");
        UnityEngine.Object sspItemPref = Resources.Load("Scenes/themescene/sspItemPref");
        UnityEngine.Object chapterRowPref = Resources.Load("Scenes/themescene/chapterRowPref");

        scrollParent = GameObject.Find("ScrollParent");

        // With one chapter of three stages, the header is at -1.5, the stage row at -5.5, the
        // extra item at -11.5 and the closing item at -17.5, so scrollHeight becomes 17.5 + 3 =
        // 20.5.
        float accumedPosY = -1.5f;
        for (int i = 1; i <= StaticData.maxThemeCnt; i++)
        {
            GameObject chapterRowItem = Instantiate(chapterRowPref) as GameObject;
            chapterRowItem.transform.parent = scrollParent.transform;
            chapterRowItem.name = "chapter" + i;

            if (i != 1)
            {
                accumedPosY -= gapYchapter;
            }

            chapterRowItem.transform.localPosition = new Vector3(0, accumedPosY, 0);
            chapterRowItem.SendMessage("setChapter", i);

            for (int j = 0; j < StaticData.maxStageCnt; j++)
            {
                // A new row of three moves down by the chapter gap of 4 under the header, and by 6
                // for each later row.
                if (j % 3 == 0)
                {
                    if (j == 0)
                    {
                        accumedPosY -= gapYchapter;
                    }
                    else
                    {
                        accumedPosY -= gapYstage;
                    }
                }

                GameObject item = Instantiate(stageItemPref) as GameObject;
                item.transform.parent = scrollParent.transform;
                item.name = "chapter" + i + "_stage" + (j + 1);
                item.transform.localPosition = new Vector3(itemPosX[j % 3], accumedPosY, 0);
                item.GetComponent<stageItem>().initItem(i, j + 1);
            }

            accumedPosY -= gapYstage;
            GameObject sspItemObj = Instantiate(sspItemPref) as GameObject;
            sspItemObj.transform.parent = scrollParent.transform;
            sspItemObj.name = "ssp_stage" + i;
            sspItemObj.transform.localPosition = new Vector3(0.1f, accumedPosY, 0);
            sspItemObj.GetComponent<sspItem>().initItem(i);
        }

        accumedPosY -= gapYstage;
        GameObject tobeContinue =
            Instantiate(Resources.Load("Scenes/themescene/tobeContinueItem")) as GameObject;
        tobeContinue.transform.parent = scrollParent.transform;
        tobeContinue.name = "tobecontinue";
        tobeContinue.transform.localPosition = new Vector3(0.1f, accumedPosY, 0);
        
        
        scrollHeight = -accumedPosY + gapYstage / 2;


        // 22 is the visible height, and minY is the parent's position at this moment.
        setTouchLimit(scrollParent.transform.position.y, 22);


        //设置初始移动位置
        
        int chapterId = InGameData.completedStage / StaticData.maxStageCnt;
        
        
        // With maxStageCnt 18 and 20 stages done, chapterId is 1 and nextRow is 2 / 3 = 0.
        int nextRow = InGameData.completedStage % StaticData.maxStageCnt / 3;

        
        
        float initYpos = 0;
        // Each completed chapter adds 4 + 36; for chapterId 1 the total is 40, and the branch
        // below takes off 10, leaving 30 before the row offset.
        for (int i = 0; i < chapterId; i++)
        {
            //章节头
            initYpos += gapYchapter;  
            initYpos += gapYstage * 6; 
        }

        if (chapterId > 0)
        {
            initYpos -= gapYstage;
            initYpos -= gapYchapter;
        }


        initYpos += gapYstage * nextRow;

        if (chapterId == StaticData.maxThemeCnt)
        {
            initYpos -= gapYstage * 2;
        }

        // Applied directly with no clamping; the limits only act on release after a drag.
        move(initYpos);


    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        Vector3 touchPointInWorld = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x,
            eventData.position.y, 0f));
        touchPointInWorld.z = 0;

        // Moving the parent by the world-space finger delta keeps the content under the finger;
        // OnPointerDown must set lastTouchY first.
        float deltaY = touchPointInWorld.y - lastTouchY;
        lastTouchY = touchPointInWorld.y;
        
        move( deltaY );
        AdsManager.resetChapingTime();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // Stops a clamp tween that is still running without finishing it, so the new touch starts
        // from the current position.
        scrollParent.transform.DOKill(false);
        isDrag = false;
        
        Vector3 touchPointInWorld = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x,
            eventData.position.y, 0f));
        touchPointInWorld.z = 0;
        lastTouchY = touchPointInWorld.y;
        
        AdsManager.resetChapingTime();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        Vector3 touchPointInWorld = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x,
            eventData.position.y, 0f));
        touchPointInWorld.z = 0;
        
        if (!isDrag) //非拖拽的点击
        {
            GameObject targetItem = null;
            // Picks the first child in hierarchy order within 1.5 units, not the closest one; if
            // that child is a header or the closing item, the tap does nothing.
            for (int i = 0; i < scrollParent.transform.childCount; i++)
            {
                GameObject item = scrollParent.transform.GetChild(i).gameObject;
                if (Vector3.Distance(item.transform.position, touchPointInWorld) < 1.5)
                {
                    targetItem = item;
                    break;
                }
            }

            if (targetItem != null)
            {
                if (targetItem.GetComponent<stageItem>())
                {
                    targetItem.GetComponent<stageItem>().click();
                }
                else if(targetItem.GetComponent<sspItem>())
                {
                    targetItem.GetComponent<sspItem>().click();
                }
                
            }
        }
        else //拖拽释放
        {
            resetScrollPos();
        }

        AdsManager.resetChapingTime();
        
    }


    void move(float dis)
    {
        Vector3 posNew = scrollParent.transform.position;
        posNew.y += dis;
        scrollParent.transform.position = posNew;
    }

    public void setTouchLimit(float limit, float viewHeight)
    {
        minY = limit;
        // Items sit at negative local y, so raising the parent shows lower items; maxY is the
        // highest the parent may go.
        maxY = minY + scrollHeight - viewHeight;
    }
    

    //将滚动位置调整在正确的位置范围
    public void resetScrollPos()
    {
        Vector3 posNew = scrollParent.transform.position;
        // When the content is shorter than the view, maxY is below minY and the second clamp wins,
        // holding the parent at maxY.
        posNew.y = posNew.y < minY ? minY : posNew.y;
        posNew.y = posNew.y > maxY ? maxY : posNew.y;
        scrollParent.transform.DOMove(posNew,0.3f);
    }
}
