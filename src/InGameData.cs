/// <summary>
/// Static game state shared across scenes. LoadStoredData fills the progress, hint, title, guide
/// and sign-in fields from PlayerPrefs through StableDataKit, and saveStoredData writes the same
/// fields back. firstProcess, currentTheme, currentStage and processStageCnt are never loaded or
/// saved, so each run starts them at their defaults.
/// </summary>
public class InGameData {
    //当前进度
    public static bool firstProcess = true;
    public static int completedStage = 0;
    public static int completedSspStage = 0;

    public static int praiseTier = 0;

    //当前主题
    public static int currentTheme = 1;
    //当前关卡
    public static int currentStage = 1;

    public static int hintCnt = 0;

    public static int signLevel = 0;
    public static int lastSignDay = 0;

    public static int guideProgress = 0;

    public static int processStageCnt = 0;

    public static void LoadStoredData() {
        StableDataKit.LoadStageInfo();
        StableDataKit.LoadHintCnt();
        StableDataKit.LoadPraiseTier();

        StableDataKit.LoadGuideStaff();
        StableDataKit.LoadSignStaff();
    }

    public static void saveStoredData() {
        StableDataKit.saveStageInfo();
        StableDataKit.saveHintCnt();
        StableDataKit.savePraiseTier();

        StableDataKit.saveGuideStaff();
        StableDataKit.saveSignStaff();
    }
}
