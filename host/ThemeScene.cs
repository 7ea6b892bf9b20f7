public static partial class Scenes {
    static void ThemeScene() {
    }
}

public static partial class Assets {
    static void ThemeAssets() {
    }
}
