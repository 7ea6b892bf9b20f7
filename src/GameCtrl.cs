/*
 * Runs one puzzle stage: it loads an answer prefab and a puzzle prefab for the current theme and
 * stage, records each answer child's target pose plus its offset and angle to every other child,
 * and makes puzzle children touchable. The placed pieces are tracked by name through inAnswerArea
 * and outAnswerArea, and checkProgress scores them against the recorded relations to drive the
 * progress bar. When the score equals relationCnt, stageComplete saves progress, snaps the placed
 * pieces to their answer poses and shows the complete view. Start must run initAnswer before any
 * checkProgress call, because relationCnt and answerDataDic are filled there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameCtrl : MonoBehaviour
{
	/// <summary>
	/// Display names keyed by theme, then stage; Start indexes this for every theme except the
	/// special one, so a missing stage key throws KeyNotFoundException.
	/// </summary>
	private readonly Dictionary<int, Dictionary<int, string>> nameDic = new Dictionary<int, Dictionary<int, string>>()
	{
		{1, new Dictionary<int, string>(){{1,"梨"},{2,"柠檬"},{3,"橙"},{4,"香蕉"},{5,"西兰花"},{6,"蘑菇"},{7,"南瓜"},{8,"牛油果"},{9,"玉米"},{10,"面条"},{11,"西瓜"},{12,"山竹"},{13,"胡萝卜"},{14,"彩椒"},{15,"茄子"}}},
		{2, new Dictionary<int, string>(){{1,"荷包蛋"},{2,"冰淇淋"},{3,"啤酒"},{4,"曲奇"},{5,"炸鸡腿"},{6,"甜甜圈"},{7,"圣代"},{8,"电池"},{9,"胶棒"},{10,"笔记本"},{11,"草帽"},{12,"围裙"},{13,"吐司机"},{14,"烧水壶"},{15,"放映机"}}},
		{3, new Dictionary<int, string>(){{1,"棒棒糖"},{2,"披萨"},{3,"棉花糖"},{4,"牛排"},{5,"生日蛋糕"},{6,"公文包"},{7,"公章"},{8,"毛线帽"},{9,"削笔刀"},{10,"旅行包"},{11,"魔术帽"},{12,"路由器"},{13,"板鞋"},{14,"料理机"},{15,"微波炉"}}},
		{4, new Dictionary<int, string>(){{1,"三明治"},{2,"蛋糕"},{3,"热狗"},{4,"薯条"},{5,"插头"},{6,"碎纸机"},{7,"地球仪"},{8,"垃圾桶"},{9,"台灯"},{10,"连衣裙"},{11,"录音机"},{12,"棒球帽"},{13,"背带裤"},{14,"咖啡机"},{15,"飞机"} }},
		{5, new Dictionary<int, string>(){{1,"团子串"},{2,"铜锣烧"},{3,"松饼"},{4,"饭团"},{5,"菊花茶"},{6,"计算器"},{7,"日历"},{8,"闹钟"},{9,"望远镜"},{10,"小丑"},{11,"水枪"},{12,"泳衣"},{13,"小火车"},{14,"帆船"},{15,"吸尘器"}} },
		{6, new Dictionary<int, string>(){{1,"比基尼"},{2,"发带"},{3,"积木"},{4,"滑冰鞋"},{5,"篮球架"},{6,"水晶球"},{7,"八音盒"},{8,"靴子"},{9,"袜子"},{10,"马戏团"},{11,"照相机"},{12,"电吹风"},{13,"轮船"},{14,"直升机"},{15,"潜水艇"}} }
	};
	/// <summary>
	/// Display names for the special theme, keyed by stage number.
	/// </summary>
	private readonly Dictionary<int, string> sspNameDic = new Dictionary<int, string>()
	{
		{1,"寿司"},{2,"飞碟"},{3,"优盘"},{4,"公交车"},{5,"洗衣机"},{6,"火箭"}
	};
	/// <summary>
	/// Piece names for which rotation is ignored: when either piece of a relation is listed, the
	/// position check also accepts the unrotated offset and the angle check always passes.
	/// </summary>
	private readonly HashSet<string> ignore360set = new HashSet<string>{"s1_3_4","s1_13_4",
		"s2_1_4","s2_1_2","s2_3_5","s2_4_1","s2_4_2","s2_6_2","s2_6_5","s2_10_2","s2_10_3","s2_12_6","s2_13_5",
		"s3_1_5","s3_3_4","s3_9_3","s3_14_1",
		"s4_7_2","s4_7_4","s4_10_1","s4_11_5","s4_11_6",
		"s5_5_1","s5_6_3","s5_8_3","s5_15_1",
		"s6_8_1","s6_2_2","s6_11_2","s6_12_7","s6_14_6","s6_14_5",
		"ssp_5_7","ssp_6_8"};
	/// <summary>
	/// Piece names that also match when turned half a turn; checkProgress consults this only after
	/// ignore360set, so a name in both sets behaves as a 360 entry.
	/// </summary>
	private readonly HashSet<string> ignore180set = new HashSet<string>{"s1_2_3","s4_11_9",
		"s5_4_3","s5_14_3","s1_14_4","s2_7_3","s2_7_1","s2_10_8","s2_11_1","s2_11_3","s2_11_6","s2_12_1","s2_14_1",
		"s3_3_3","s3_7_1","s3_12_1","s3_13_7","s3_14_8","s3_15_1","s3_15_3","s3_15_6","s3_15_7",
		"s4_2_2","s4_5_1","s4_10_3","s4_11_1","s4_11_1","s4_13_6",
		"s5_1_1","s5_1_3","s5_6_1","s5_7_1","s5_7_3","s5_7_4","s5_11_5","s5_14_7",
        "s6_1_1","s6_2_7","s6_2_3","s6_3_4","s6_4_5","s6_5_4","s6_12_1","s6_13_6","s6_13_9","s6_14_2",
		"ssp_3_4","ssp_4_6","ssp_5_3","ssp_5_4"
	};
	/// <summary>
	/// One background per theme at index theme minus one; Start hides all the others.
	/// </summary>
	public List<GameObject> bgList;
    
    /// <summary>
    /// Resources prefix; the full path is this plus answer or puzzel, the theme number or "_ssp",
    /// "_" and the stage, e.g. theme 2 stage 7 gives ".../answer2_7".
    /// </summary>
    private readonly string resPath = "Scenes/gamescene/puzzels/";
    public GameObject guide1;
    public GameObject guide5;
    public GameObject rotateTouch;
    public GameObject progressBar;
    public GameObject progressBall;
    public GameObject nameText;
    public GameObject complete;
    private GameObject answerObj;
    private GameObject puzzelObj;
    /// <summary>
    /// Captured once from the parent sprites at init and never updated, so they stay valid only
    /// while the answer and puzzle roots keep their positions.
    /// </summary>
    private Bounds answerBounds;
    private Bounds puzzelBounds;
    /// <summary>
    /// Only this piece has its SpriteMask enabled; setLastSelectedPiece switches the previous one
    /// off.
    /// </summary>
    private GameObject lastSelectedPiece;
    public GameObject glassLight;

    
    /// <summary>
    /// Maximum world distance between the expected and the actual position for a relation to count.
    /// </summary>
    private float posThreshold = 2.0f;
    /// <summary>
    /// Half-width in degrees of the accepted angle window, so the window spans 40 degrees.
    /// </summary>
    private float rotThreshold = 20f;
    /// <summary>
    /// Score for each placed piece; each matched relation check adds reachedRelationWeight.
    /// </summary>
    private int putPieceWeight = 5;
    private int reachedRelationWeight = 1;

    /// <summary>
    /// Placed puzzle pieces keyed by GameObject name; scoring relies on these names matching the
    /// answer children's names.
    /// </summary>
    private Dictionary<string, GameObject> answerAreaObjDic = new Dictionary<string, GameObject>();
    private Dictionary<string, AnswerPiece> answerDataDic = new Dictionary<string, AnswerPiece>();

    /// <summary>
    /// Answer children, faded out at init and faded partly in by showHint.
    /// </summary>
    private List<GameObject> hintObjList = new List<GameObject>();

    
    /// <summary>
    /// Maximum reachable score: with n answer children it is n*5 + n*(n-1)*2, e.g. 4 children give
    /// 20 + 24 = 44.
    /// </summary>
    private int relationCnt = 0;

    private bool isComplete = false;

    private bool enableBannerReplace;
    private float bannerReplaceInterval;

    void Start()
    {
        TransitionManager.SceneTransIn(0.5f, null);
        AdsManager.playBanner("main");
        enableBannerReplace = true;
        bannerReplaceInterval = 0;
        AdsManager.hideNative();
        StableDataKit.setFirstEnterGame();
        answerAreaObjDic.Clear();
        for (int i = 0;i < bgList.Count;i++)
        {
            GameObject obj = bgList[i];
            // Assumes bgList is ordered by theme; theme 3 keeps index 2 active.
            if (i != InGameData.currentTheme - 1) obj.SetActive(false);
        }
        
        // Must come first so relationCnt and answerDataDic exist before any piece is scored.
        initAnswer();
        initPuzzel();

        // Global stage number; with maxStageCnt stages per theme, theme 2 stage 3 gives
        // maxStageCnt + 3.
        int stageIdx = (InGameData.currentTheme - 1) * StaticData.maxStageCnt + InGameData.currentStage;
        if (InGameData.currentTheme != StaticData.sspThemeCode)
        {
            AdsManager.umengStageStart("level_" + stageIdx);
        }
        else
        {
            AdsManager.umengStageStart("level_ssp" + InGameData.currentStage);
        }

        // Uses the global index, so this fires on the ninth stage counted across themes.
        if (stageIdx == 9) GameObject.Find("sdkCanvas").SendMessage("showBegRate");

        // Sweeps the glass light from x = -21 to 21 over 2 seconds, snapping back each time;
        // SetLoops(-1) repeats it forever.
        Sequence glassLightSequence = DOTween.Sequence();
        glassLightSequence.Append(glassLight.transform.DOMoveX(-21, 0));
        glassLightSequence.Append(glassLight.transform.DOMoveX(21, 2));
        glassLightSequence.SetLoops(-1);

        // Starts the bar empty and puts the ball at its left end.
        setProgress(0);
        if (InGameData.currentTheme == StaticData.sspThemeCode)
            nameText.GetComponent<Text>().text = sspNameDic[InGameData.currentStage];
        else
        nameText.GetComponent<Text>().text = nameDic[InGameData.currentTheme][InGameData.currentStage];

        // Hides the name, starts the tutorial guide after 0.01 seconds, waits 0.49 seconds more,
        // then pops the name to scale 2 and eases it to 1 over 0.5 seconds.
        Sequence nameTextSeq = DOTween.Sequence();
        nameTextSeq.Append(nameText.transform.DOScale(0,0));
        nameTextSeq.AppendInterval(0.01f);
        nameTextSeq.AppendCallback(() => {
            if (InGameData.currentTheme == 1 && InGameData.currentStage == 1)
            {
                guide1.SendMessage("step1");
            }
            else if (InGameData.currentTheme == 1 && InGameData.currentStage == 5)
            {
                guide5.SendMessage("step1");
            }
        });
        nameTextSeq.AppendInterval(0.49f);
        nameTextSeq.Append(nameText.transform.DOScale(2, 0));
        nameTextSeq.Append(nameText.transform.DOScale(1, 0.5f));

        // Theme 1 stages 1 to 4 hide the rotate control; rotation first comes into play in the
        // stage 5 tutorial.
        if(InGameData.currentTheme == 1 && InGameData.currentStage < 5)
        {
            rotateTouch.SetActive(false);
        }

    }

    void Update()
    {
        if(enableBannerReplace)
        {
            // Accumulates frame time and refreshes the banner each time it passes the limit;
            // stageComplete clears enableBannerReplace to stop this.
            bannerReplaceInterval += Time.deltaTime;
            if (bannerReplaceInterval > AdsManager.bannerReplaceIntervalMax)
            {
                AdsManager.playBanner("main");
                bannerReplaceInterval = 0;
            }
        }
    }

    void initAnswer()
    {
        string themeIdx = InGameData.currentTheme + "";
        // The special theme loads e.g. "answer_ssp_3" instead of a numbered theme.
        if (InGameData.currentTheme == StaticData.sspThemeCode) themeIdx = "_ssp";
        UnityEngine.Object obj = Resources.Load(resPath + "answer" + themeIdx + "_" + InGameData.currentStage);
        // Resources.Load returns null for a missing path, and Instantiate then throws.
        answerObj = Instantiate(obj) as GameObject;
        answerObj.name = "answer";
        // Placed before the children are read, so every recorded position is a world position at
        // this upper location.
        answerObj.transform.position = new Vector3(0,4.1f);
        answerObj.GetComponent<SpriteRenderer>().sortingOrder = -1;
        answerBounds = answerObj.GetComponent<SpriteRenderer>().bounds;

        for (int i = 0;i < answerObj.transform.childCount;i++)
        {
            GameObject child = answerObj.transform.GetChild(i).gameObject;
            // Remaps order k to 2k+1 (0 becomes 1, 3 becomes 7); initPuzzel applies the same
            // mapping, so recorded sortingIdx values match the puzzle pieces.
            child.GetComponent<SpriteRenderer>().sortingOrder = child.GetComponent<SpriteRenderer>().sortingOrder * 2 + 1;
            AnswerPiece piece = new AnswerPiece();
            piece.name = child.name;
            piece.pos = child.transform.position;
            piece.sortingLayer = child.GetComponent<SpriteRenderer>().sortingLayerName;
            piece.sortingIdx = child.GetComponent<SpriteRenderer>().sortingOrder;
            //z轴右欧拉角度
            piece.rotateZ = normalizeAngle(child.transform.rotation.eulerAngles.z);
            relationCnt += putPieceWeight;
            for (int j = 0;j < answerObj.transform.childCount;j++)
            {
                //刨除自己之后计算每一个piece与该piece的相对位置(除去自己)
                if(j != i)
                {
                    GameObject other = answerObj.transform.GetChild(j).gameObject;
                    // Stores this piece's position minus the other's, i.e. the offset from the
                    // other to this piece; child names must be unique, or Dictionary.Add throws
                    // here and at answerDataDic.Add.
                    piece.relationPosDic.Add(other.name, child.transform.position - other.transform.position);
                    relationCnt += reachedRelationWeight;
                    //相对条目（例如：与左眼这个对象的关系data）需要记录目标对象左眼的当前欧拉角和本条目（例如：与左眼这个对象的关系data）的目标位置（用右眼的目标位置相对于左眼目标位置的位移来做为交互前后右眼左眼位置关系没有改变的依据）的欧拉角
                    piece.relationRotDic.Add(other.name, normalizeAngle(piece.rotateZ - normalizeAngle(other.transform.rotation.eulerAngles.z)));
                    relationCnt += reachedRelationWeight;
                }
            }
            answerDataDic.Add(piece.name, piece);
            // Duration 0 hides the silhouette at once until showHint.
            child.GetComponent<SpriteRenderer>().DOFade(0, 0);
            hintObjList.Add(child);
        }
    }

    void initPuzzel()
    {
        string themeIdx = InGameData.currentTheme + "";
        if (InGameData.currentTheme == StaticData.sspThemeCode) themeIdx = "_ssp";
        UnityEngine.Object obj = Resources.Load(resPath + "puzzel" + themeIdx + "_" + InGameData.currentStage);
        puzzelObj = Instantiate(obj) as GameObject;
        puzzelObj.name = "puzzel";
        // Fixed tray position below the answer area; puzzelBounds is read from this placement.
        puzzelObj.transform.position = new Vector3(0,-6.85f);
        puzzelObj.GetComponent<SpriteRenderer>().sortingOrder = -1;
        puzzelBounds = puzzelObj.GetComponent<SpriteRenderer>().bounds;

        for (int i = 0;i < puzzelObj.transform.childCount;i++)
        {
            GameObject child = puzzelObj.transform.GetChild(i).gameObject;
            child.GetComponent<SpriteRenderer>().sortingOrder = child.GetComponent<SpriteRenderer>().sortingOrder * 2 + 1;
            //给小部件添加一个遮罩器
            SpriteMask mask = child.AddComponent<SpriteMask>();
            //设置遮罩器的遮罩sprite
            mask.sprite = child.GetComponent<SpriteRenderer>().sprite;
            // The custom range limits the mask to sprites on layer b1 with order between -1 and 1;
            // it stays disabled until the piece is selected.
            mask.isCustomRangeActive = true;
            mask.frontSortingLayerID = SortingLayer.NameToID("b1");
            mask.frontSortingOrder = 1;
            mask.backSortingLayerID = SortingLayer.NameToID("b1");
            mask.backSortingOrder = -1;
            mask.enabled = false;

            // Tutorial stages make only their two scripted pieces interactive; every other stage
            // makes all children draggable.
            if(InGameData.currentTheme == 1 && InGameData.currentStage == 1)
            {
                if(child.name == "s1_8_3" || child.name == "s1_8_4")
                {
                    child.AddComponent<BoxCollider2D>();
                    child.AddComponent<PuzzelPieceTouch>();
                }
            }
            else if (InGameData.currentTheme == 1 && InGameData.currentStage == 5)
            {
                if (child.name == "s1_5_3" || child.name == "s1_5_4")
                {
                    child.AddComponent<BoxCollider2D>();
                    child.AddComponent<PuzzelPieceTouch>();
                }
            }
            else
            {
                child.AddComponent<BoxCollider2D>();
                child.AddComponent<PuzzelPieceTouch>();
            }

        }
    }


    public void setLastSelectedPiece(GameObject piece)
    {
        // The previous piece's mask is turned off first so at most one mask is active.
        if(lastSelectedPiece != null)
        {
            lastSelectedPiece.GetComponent<SpriteMask>().enabled = false;
        }
        this.lastSelectedPiece = piece;
        // The argument must be a puzzle child carrying the SpriteMask added in initPuzzel; null,
        // or an object without a mask, throws here.
        this.lastSelectedPiece.GetComponent<SpriteMask>().enabled = true;
    }

    public GameObject getLastSelectedPiece()
    {
        return lastSelectedPiece;
    }

    public bool isAnswerBoundsContains(Bounds bounds)
    {
        //保证小块在遮罩内
        if (answerBounds.Intersects(bounds) && answerBounds.Contains(bounds.max) && answerBounds.Contains(bounds.min))
        {
            return true;
        }
        return false;
    }

    public bool isPuzzelBoundsContains(Bounds bounds)
    {
        //保证小块与提示框相交
        if(puzzelBounds.Intersects(bounds))
        {
            return true;
        }
        return false;
    }
    public void inAnswerArea(GameObject obj)
    {
        // Keyed by name, so a second object with an already tracked name is ignored.
        if (!answerAreaObjDic.ContainsKey(obj.name))
        {
            answerAreaObjDic.Add(obj.name, obj);
        }
    }

    public void outAnswerArea(GameObject obj)
    {
        // Removing an untracked name does nothing.
        if (answerAreaObjDic.ContainsKey(obj.name))
        {
            answerAreaObjDic.Remove(obj.name);
        }
    }

    public void setSprToAnswer(string name, SpriteRenderer spr)
    {
        // Unknown names leave the renderer's sorting as it is.
        if(answerDataDic.ContainsKey(name))
        {
            spr.sortingLayerName = answerDataDic[name].sortingLayer;
            spr.sortingOrder = answerDataDic[name].sortingIdx;
        }
    }

    /// <summary>
    /// Each placed piece adds 5, then for each other placed piece it has a relation with, a
    /// position check and an angle check add 1 each; the total is compared with relationCnt.
    /// </summary>
    public void checkProgress()
    {
        int currentComplete = 0;
        foreach (string name in answerAreaObjDic.Keys)
        {
            // Any placed name missing from the answer data zeroes the score and stops the loop, so
            // the bar shows 0.
            if(!answerDataDic.ContainsKey(name))
            {
                currentComplete = 0;
                break;
            }
            currentComplete += putPieceWeight;
            // Tutorial scores are assigned, not summed, on each pass: both pieces give relationCnt
            // and completion, s1_8_4 alone gives half (44 / 2 = 22); removing the collider stops a
            // placed piece from being moved again.
            if (InGameData.currentTheme == 1 && InGameData.currentStage == 1)
            {
                if (answerAreaObjDic.ContainsKey("s1_8_4") && answerAreaObjDic.ContainsKey("s1_8_3"))
                {
                    currentComplete = relationCnt;
                    if (InGameData.guideProgress < 5)
                    {
                        AdsManager.umengJishu("guide24");
                        InGameData.guideProgress = 5;
                        StableDataKit.saveGuideStaff();
                    }
                    DestroyImmediate(guide1);
                    Destroy(answerAreaObjDic["s1_8_3"].GetComponent<Collider2D>());                  
                }
                else if (answerAreaObjDic.ContainsKey("s1_8_4"))
                {
                    currentComplete = relationCnt / 2;
                    guide1.SendMessage("step2");
                    Destroy(answerAreaObjDic["s1_8_4"].GetComponent<Collider2D>());
                }
            }
            else if (InGameData.currentTheme == 1 && InGameData.currentStage == 5)
            {
                // The second step needs s1_5_3 turned away from 0; unturned it scores two thirds
                // using integer division (44 / 3 * 2 = 28), and s1_5_4 alone scores 44 / 3 = 14.
                if (answerAreaObjDic.ContainsKey("s1_5_4") && answerAreaObjDic.ContainsKey("s1_5_3"))
                {
                    if(answerAreaObjDic["s1_5_3"].transform.rotation.eulerAngles.z != 0)
                    {
                        currentComplete = relationCnt;
                        if (InGameData.guideProgress < 10)
                        {
                            AdsManager.umengJishu("guide35");
                            InGameData.guideProgress = 10;
                            StableDataKit.saveGuideStaff();
                        }
                        DestroyImmediate(guide5);
                    }
                    else
                    {
                        currentComplete = relationCnt / 3 * 2;
                        guide5.SendMessage("step3");
                        Destroy(answerAreaObjDic["s1_5_3"].GetComponent<Collider2D>());
                    }
                }
                else if (answerAreaObjDic.ContainsKey("s1_5_4"))
                {
                    currentComplete = relationCnt / 3;
                    guide5.SendMessage("step2");
                    Destroy(answerAreaObjDic["s1_5_4"].GetComponent<Collider2D>());
                }
            }
            else
            {
                // Only pairs where both pieces are placed are scored; the other pieces' relations
                // add nothing.
                AnswerPiece data = answerDataDic[name];
                GameObject child = answerAreaObjDic[name];
                foreach (string dataName in data.relationPosDic.Keys)
                {
                    if (answerAreaObjDic.ContainsKey(dataName))
                    {
                        GameObject otherChild = answerAreaObjDic[dataName];
                        //当前转过的角度
                        float valueZ = normalizeAngle(child.transform.rotation.eulerAngles.z);
                        //记录的初始角度和当前转过的角度得到计算修正之前的最小插值角度
                        float deltaZ = normalizeAngle(valueZ - data.rotateZ);
                        //记录的和目标sprite的位移
                        Vector3 defaultDelta = data.relationPosDic[dataName];
                        //角度修正
                        Vector3 revisedDelta = child.transform.position - Quaternion.AngleAxis(deltaZ, Vector3.forward) * defaultDelta;
                        //判断距离符合率
                        if (Vector3.Distance(otherChild.transform.position, revisedDelta) < posThreshold)
                        {
                            //对的上
                            currentComplete += reachedRelationWeight;
                        }
                        else if (ignore360set.Contains(otherChild.name) || ignore360set.Contains(child.name))
                        {
                            // Pieces that ignore rotation match on the original, unturned offset.
                            Vector3 revisedDelta360 = child.transform.position - defaultDelta;
                            if (Vector3.Distance(otherChild.transform.position, revisedDelta360) < posThreshold)
                            {
                                //对的上
                                currentComplete += reachedRelationWeight;
                            }
                        }
                        else if (ignore180set.Contains(otherChild.name) || ignore180set.Contains(child.name))
                        {
                            // Half-turn pieces also match on the offset turned a further 180
                            // degrees.
                            Vector3 revisedDelta180 = child.transform.position - Quaternion.AngleAxis(deltaZ + 180, Vector3.forward) * defaultDelta;
                            if (Vector3.Distance(otherChild.transform.position, revisedDelta180) < posThreshold)
                            {
                                //对的上
                                currentComplete += reachedRelationWeight;
                            }
                        }

                        // Answer angle of this piece minus that of the other.
                        float defaultOtherChildValueZ = data.relationRotDic[dataName];
                        //以当前child主的状态为零点开始的相对于当前child的角度差距
                        float normalizedDefaultOtherChildValueZ = normalizeAngle(valueZ - defaultOtherChildValueZ);
                        float minDeltaAngle = normalizeAngle(normalizedDefaultOtherChildValueZ - rotThreshold);
                        float maxDeltaAngle = normalizeAngle(normalizedDefaultOtherChildValueZ + rotThreshold);
                        // A window across the ±180 seam wraps: expected 170 gives a min of 150 and
                        // a max of -170, so the max becomes 190.
                        if(minDeltaAngle > maxDeltaAngle)
                        {
                            maxDeltaAngle += 360;
                        }
                        float normalizedCurrentOtherChildValueZ = normalizeAngle(otherChild.transform.rotation.eulerAngles.z);
                        //增加角度区间覆盖360°的波段，配置为正值则做+360°操作，配置为负值做-360°操作
                        if(normalizedCurrentOtherChildValueZ < minDeltaAngle)
                        {
                            normalizedCurrentOtherChildValueZ += 360f;
                        }
                        else if(normalizedCurrentOtherChildValueZ > maxDeltaAngle)
                        {
                            normalizedCurrentOtherChildValueZ -= 360f;
                        }
                        
                        //判断角度区域
                        if (normalizedCurrentOtherChildValueZ <= maxDeltaAngle && normalizedCurrentOtherChildValueZ >= minDeltaAngle)
                        {
                            currentComplete += reachedRelationWeight;
                        }
                        else if (ignore360set.Contains(otherChild.name) || ignore360set.Contains(child.name))
                        {
                            // Pieces that ignore rotation always pass the angle check.
                            currentComplete += reachedRelationWeight;
                        }
                        else if (ignore180set.Contains(otherChild.name) || ignore180set.Contains(child.name))
                        {
                            // Half-turn pieces retry with the other piece turned 180 degrees,
                            // using the same window and shifting.
                            normalizedCurrentOtherChildValueZ = normalizeAngle(otherChild.transform.rotation.eulerAngles.z + 180.0f);
                            //增加角度区间覆盖360°的波段，配置为正值则做+360°操作，配置为负值做-360°操作
                            if (normalizedCurrentOtherChildValueZ < minDeltaAngle)
                            {
                                normalizedCurrentOtherChildValueZ += 360f;
                            }
                            else if (normalizedCurrentOtherChildValueZ > maxDeltaAngle)
                            {
                                normalizedCurrentOtherChildValueZ -= 360f;
                            }

                            //判断角度区域
                            if (normalizedCurrentOtherChildValueZ <= maxDeltaAngle && normalizedCurrentOtherChildValueZ >= minDeltaAngle)
                            {
                                currentComplete += reachedRelationWeight;
                            }
                            
                        }

                    }
                }
            }


        }

        // Integer percentage, e.g. 30 * 100 / 44 = 68; an answer with no children leaves
        // relationCnt at 0 and this division throws.
        setProgress(currentComplete * 100 / relationCnt);

        // Only an exact match completes, which is why the tutorial branches assign relationCnt
        // itself.
        if(currentComplete == relationCnt)
        {
            stageComplete();
        }
    }

    /// <summary>
    /// Maps any angle into the range from -180 up to 180: 270 becomes -90, 180 becomes -180, and
    /// -180 is kept.
    /// </summary>
    private float normalizeAngle(float angle)
    {
        while(angle < -180f)
        {
            angle += 360f;
        }

        while (angle >= 180f)
        {
            angle -= 360f;
        }

        return angle;
    }

    public void setProgress(int progress)
    {

        float amount = (float) progress / 100.0f;
        progressBar.GetComponent<Image>().fillAmount = amount;
        // Places the ball instantly: 0 percent puts it at x = -2.33 and 100 percent at about 2.36.
        progressBall.transform.DOMoveX(4.6899996f * amount - 2.33f, 0);
    }
    
    public void stageComplete()
    {
        if (InGameData.currentTheme == 1 && InGameData.currentStage == 6 && InGameData.guideProgress < 13)
        {
            AdsManager.umengJishu("guide43");
            InGameData.guideProgress = 13;
            StableDataKit.saveGuideStaff();
        }
        AdsManager.hideBanner();
        // Stops Update from bringing the banner back.
        enableBannerReplace = false;

        // Blocks showHint from now on.
        isComplete = true;
        GameObject.Find("GameUI").SendMessage("hideSomeBtn");
        int stageIdx = (InGameData.currentTheme - 1) * StaticData.maxStageCnt + InGameData.currentStage;
        // A skipped stage consumes the flag and records no completion.
        if(AdsManager.isSkipStage)
        {
            AdsManager.isSkipStage = false;
        }
        else
        {
            if(InGameData.currentTheme == StaticData.sspThemeCode)
            {
                // Records are only raised, so replaying an earlier stage neither lowers the saved
                // progress nor reports it again.
                if(InGameData.currentStage > InGameData.completedSspStage)
                {
                    InGameData.completedSspStage = InGameData.currentStage;
                    InGameData.saveStoredData();
                    AdsManager.umengStageFinish("level_ssp" + InGameData.currentStage);
                }
            }
            else
            {
                if(stageIdx > InGameData.completedStage)
                {
                    InGameData.completedStage = stageIdx;
                    InGameData.saveStoredData();
                    AdsManager.umengStageFinish("level_" + stageIdx);
                }
            }
            
        }

        // Uses the global index, which is also computed for the special theme.
        if(stageIdx > 10)
        {
            AdsManager.completeCnt++;
        }

        answerObj.GetComponent<SpriteRenderer>().sortingLayerName = "popup";
        // Placed pieces move to the popup layer, tween to their answer pose over 0.5 seconds and
        // are reparented under the answer so they survive the puzzle's destruction below; removing
        // the collider and touch component ends interaction.
        foreach (string name in answerAreaObjDic.Keys)
        {
            GameObject child = answerAreaObjDic[name];
            child.GetComponent<SpriteRenderer>().sortingLayerName = "popup";
            child.transform.DOMove(answerDataDic[name].pos, 0.5f);
            child.transform.DORotate(new Vector3(0, 0, answerDataDic[name].rotateZ), 0.5f);
            child.transform.parent = answerObj.transform;
            DestroyImmediate(child.GetComponent<Collider2D>());
            DestroyImmediate(child.GetComponent<PuzzelPieceTouch>());
        }

        // Runs after the reparenting, so it destroys only the pieces that were never placed.
        DestroyImmediate(puzzelObj);

        bool lastStage = false;
        // The final stage is the last special stage or the last general stage by global index.
        if (InGameData.currentTheme == StaticData.sspThemeCode && InGameData.currentStage == StaticData.sspCnt) lastStage = true;
        else if (stageIdx == StaticData.maxGeneralStageCnt) lastStage = true;

        complete.GetComponent<CompleteKit>().showCompleteView(lastStage);
        
        // The special theme passes -1 instead of a stage index.
        if (InGameData.currentTheme == StaticData.sspThemeCode) GameObject.Find("Prise").SendMessage("checkPraise", -1);
        else GameObject.Find("Prise").SendMessage("checkPraise", stageIdx);

    }

    public void showHint()
    {
        // After completion the silhouettes stay hidden.
        if (isComplete) return;
        foreach (GameObject child in hintObjList)
        {
            // Fades every answer silhouette to 30 percent opacity over half a second as a hint.
            child.GetComponent<SpriteRenderer>().DOFade(0.3f, 0.5f);
        }
    }

}
/// <summary>
/// Target data for one answer child, built by initAnswer and read by checkProgress, setSprToAnswer
/// and stageComplete.
/// </summary>
public class AnswerPiece
{
    //控件的名称
    public string name;
    //最终的位置
    public Vector3 pos;
    //初始顺序设置的顺序层的名称
    public string sortingLayer;
    //初始的顺序设置
    public int sortingIdx;
    //初始角度即最终旋转的角度
    public float rotateZ;
    //当前部件与其他部件的相对位置关系，键值为其他部件名称结值为其他部件相对于当前部件的位置
    public Dictionary<string, Vector3> relationPosDic = new Dictionary<string, Vector3>();
    /// <summary>
    /// Keyed by the other piece's name; the value is this piece's answer angle minus the other's,
    /// normalized, and checkProgress turns it back into the other's expected angle.
    /// </summary>
    public Dictionary<string, float> relationRotDic = new Dictionary<string, float>();
}
