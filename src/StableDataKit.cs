/*
 * Static PlayerPrefs wrappers. Some get and set one-off flags for first entry, sharing and rating.
 * The others copy InGameData fields to and from storage: Load methods overwrite InGameData with
 * the stored value or a default, and each set or save method calls PlayerPrefs.Save right away.
 */
using UnityEngine;

public class StableDataKit {
    public static void setFirstEnterGame() {
        PlayerPrefs.SetInt(PrefKeys.KEY_FirstEnterGame, 0);
        PlayerPrefs.Save();
    }

    public static bool getFirstEnterGame() {
        // The default is 1, so this stays true until setFirstEnterGame stores 0.
        int firstEnter = PlayerPrefs.GetInt(PrefKeys.KEY_FirstEnterGame, 1);
        if (firstEnter == 1) {
            return true;
        } else {
            return false;
        }
    }

    public static void setShared() {
        PlayerPrefs.SetInt(PrefKeys.KEY_Shared, 1);
        PlayerPrefs.Save();
    }

    public static bool getShared() {
        // Reads as true only for a stored 1; a missing key defaults to 0.
        int shared = PlayerPrefs.GetInt(PrefKeys.KEY_Shared, 0);
        if (shared == 1) {
            return true;
        } else {
            return false;
        }
    }

    public static void setRated() {
        PlayerPrefs.SetInt(PrefKeys.KEY_Rated, 1);
        PlayerPrefs.Save();
    }

    public static bool getRated() {
        int rated = PlayerPrefs.GetInt(PrefKeys.KEY_Rated, 0);
        if (rated == 1) {
            return true;
        } else {
            return false;
        }
    }


    public static void LoadStageInfo() {
        // Stage progress is stored as strings; a missing key reads as "0", and a stored value that
        // is not an integer makes int.Parse throw FormatException.
        InGameData.completedStage = int.Parse(PlayerPrefs.GetString(PrefKeys.KEY_STAGE, "0"));
        InGameData.completedSspStage = int.Parse(PlayerPrefs.GetString(PrefKeys.KEY_SSP_STAGE, "0"));
    }

    public static void saveStageInfo() {
        string stageStr = InGameData.completedStage.ToString();
        PlayerPrefs.SetString(PrefKeys.KEY_STAGE, stageStr);

        string sspstageStr = InGameData.completedSspStage.ToString();
        PlayerPrefs.SetString(PrefKeys.KEY_SSP_STAGE, sspstageStr);

        // One Save after both values are set.
        PlayerPrefs.Save();
    }

    public static void LoadHintCnt() {
        // A new player starts with 3 hints.
        InGameData.hintCnt = PlayerPrefs.GetInt(PrefKeys.KEY_HintCnt, 3);
    }

    public static void saveHintCnt() {
        PlayerPrefs.SetInt(PrefKeys.KEY_HintCnt, InGameData.hintCnt);
        PlayerPrefs.Save();
    }

    public static void LoadPraiseTier() {
        InGameData.praiseTier = PlayerPrefs.GetInt(PrefKeys.KEY_PraiseTier, 0);
    }

    public static void savePraiseTier() {
        PlayerPrefs.SetInt(PrefKeys.KEY_PraiseTier, InGameData.praiseTier);
        PlayerPrefs.Save();
    }

    public static void LoadSignStaff() {
        InGameData.signLevel = PlayerPrefs.GetInt(PrefKeys.KEY_SignLevel, 0);
        // Both sign-in values default to 0 when absent.
        InGameData.lastSignDay = PlayerPrefs.GetInt(PrefKeys.KEY_SignDay, 0);
    }

    public static void saveSignStaff() {
        PlayerPrefs.SetInt(PrefKeys.KEY_SignLevel, InGameData.signLevel);
        PlayerPrefs.SetInt(PrefKeys.KEY_SignDay, InGameData.lastSignDay);
        PlayerPrefs.Save();
    }

    public static void LoadGuideStaff() {
        InGameData.guideProgress = PlayerPrefs.GetInt(PrefKeys.KEY_GuideProgress, 0);
    }

    public static void saveGuideStaff() {
        PlayerPrefs.SetInt(PrefKeys.KEY_GuideProgress, InGameData.guideProgress);
        PlayerPrefs.Save();
    }
}
