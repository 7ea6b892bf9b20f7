using UnityEngine;

/// <summary>
/// The assets the game loads from Resources, all blank placeholders: one generated pair of puzzle prefabs for
/// every level, the level map's prefabs and sprites, and the promotion kit's App prefab.
/// </summary>
public static partial class Assets {
    public static void Register() {
        for (int theme = 1; theme <= StaticData.maxThemeCnt; theme++) {
            for (int stage = 1; stage <= StaticData.maxStageCnt; stage++) {
                // Theme 1 level 1 uses the piece names GameCtrl's first tutorial expects.
                string prefix = theme == 1 && stage == 1 ? "s1_8" : "s" + theme + "_" + stage;
                Puzzle(theme + "_" + stage, prefix, !(theme == 1 && stage < 5));
            }
        }
        for (int n = 1; n <= StaticData.sspCnt; n++) Puzzle("_ssp_" + n, "ssp_" + n, true);
        ThemeAssets();
        PromoteAssets();
    }

    /// <summary>
    /// An outline (answer) and a tray (puzzel) with the same four pieces: in the answer where they fit, in the
    /// tray in a row. Where rotation is offered, piece 3 fits turned half round and lies unturned in the tray.
    /// </summary>
    static void Puzzle(string key, string prefix, bool rotated) {
        GameObject answer = Build.Sprite("answer" + key, null, 0, 0, 12, 10);
        GameObject puzzel = Build.Sprite("puzzel" + key, null, 0, 0, 15, 7);
        for (int k = 1; k <= 4; k++) {
            GameObject fit = Build.Sprite(prefix + "_" + k, answer, k % 2 == 1 ? -1.6f : 1.6f, k <= 2 ? 1.6f : -1.6f, 3, 3, k - 1);
            if (rotated && k == 3) fit.transform.rotation = Quaternion.Euler(0, 0, 180);
            Build.Sprite(prefix + "_" + k, puzzel, 3.6f * k - 9f, 0, 3, 3, k + 4);
        }
        Engine.AddAsset("Scenes/gamescene/puzzels/answer" + key, answer);
        Engine.AddAsset("Scenes/gamescene/puzzels/puzzel" + key, puzzel);
    }
}
