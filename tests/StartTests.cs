/*
 * One xUnit test calls Start, inherited from Play, then checks that the scene is "farm", the five
 * manager instances exist, and Data holds starting values.
 */
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void SplashLeadsToTheFarmWithTheManagersAlive()
    {
        Start();
        Assert.Equal("farm", Scene);
        Assert.NotNull(SaveAndLoad.Instance);
        Assert.NotNull(ExpManager.Instance);
        Assert.NotNull(SoundManager.Instance);
        Assert.NotNull(GPGSManager.Instance);
        Assert.NotNull(AdsManager.Instance);
        // These expect a fresh game: stage 1, level 1 and no gold.
        Assert.Equal(1, Data.currentStage);
        Assert.Equal(1, Data.ahriLevel);
        Assert.Equal(0, Data.currentGold);
    }
}
