/// <summary>
/// Shared game constants; being non-readonly static fields, they can be changed at runtime.
/// </summary>
public class StaticData {
    public static int praiseStageCnt = 5;

    public static int sign7dayGift = 2;

    public static int maxThemeCnt = 6;

    public static int maxStageCnt = 15;

    public static int maxGeneralStageCnt = 90;

    public static int sspCnt = 6;
    public static int sspThemeCode = 999;
}
