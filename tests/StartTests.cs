using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest {
    [Fact]
    public void FirstLaunchPlaysTheFirstLevelAndLaterLaunchesOpenTheTitle() {
        Launch(false);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, InGameData.currentTheme * InGameData.currentStage);
        Assert.True(Called("checkPay"));
        Assert.Single(Activity.calls, "youmengJishu guide1");
        Launch();
        Assert.Equal("OpenScene", SceneManager.GetActiveScene().name);
        Assert.DoesNotContain("youmengJishu guide1", Activity.calls);
    }
}
