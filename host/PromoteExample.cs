public static partial class Assets {
    static void PromoteAssets() {
    }
}

public static class PromoteExample {
    public static void Run(string code, string channel) {
    }
}
