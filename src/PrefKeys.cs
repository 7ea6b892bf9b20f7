/*
 * PlayerPrefs key strings shared by LanguageKit and StableDataKit. Changing any string here leaves
 * values saved under the old key unreadable.
 */
using UnityEngine;

public class PrefKeys {
    public const string KEY_LANGUAGE = "language";
    public const string KEY_FirstEnterGame = "first_enter_game";
    public const string KEY_Shared = "shared";
    public const string KEY_Rated = "rated";
    // 过关进度
    public const string KEY_STAGE = "stage_progress";
    public const string KEY_SSP_STAGE = "ssp_stage_progress";

    //提示卡数量
    public const string KEY_HintCnt = "hint_cnt";

    //成就称号
    public const string KEY_PraiseTier = "praise_tier";

    //签到
    public const string KEY_SignLevel = "sign_level";
    /// <summary>
    /// The stored key is exactly this string; keep it unchanged or existing sign-in data is lost.
    /// </summary>
    public const string KEY_SignDay = "sing_day";

    //引导动画
    public const string KEY_GuideProgress = "gudie_progress";
}
