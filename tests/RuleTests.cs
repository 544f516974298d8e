/*
 * Checks DataCalManager's upgrade prices, power percent, ball unlock distances and names, and the
 * UIType flag helpers against fixed values by calling the game's classes in process.
 */
using Xunit;

// The rules the jobs rest on, through the game's own classes.
public class RuleTests
{
    [Fact]
    public void UpgradePrices_GrowByAFifthAndAreCapped()
    {
        var data = DataCalManager.Instance;
        Assert.Equal(270, data.GetPowerUpGold(1));
        Assert.Equal(388, data.GetSpeedUpGold(3));
        // A level of 200 gives int.MaxValue, which shows the cap.
        Assert.Equal(int.MaxValue, data.GetElasticUpGold(200));
        Assert.Equal(33, data.GetPowerPercent(3));
    }

    [Fact]
    public void BallUnlockDistances_FollowTheirBands()
    {
        var data = DataCalManager.Instance;
        Assert.Equal(0, data.GetUnloclDis(1));
        Assert.Equal(300, data.GetUnloclDis(2));
        Assert.Equal(500, data.GetUnloclDis(3));
        Assert.Equal(22000, data.GetUnloclDis(25));
        Assert.Equal(23500, data.GetUnloclDis(26));
        Assert.Equal(59500, data.GetUnloclDis(50));
        Assert.Equal("500m", data.GetName(3));
        Assert.Equal("1000m", data.GetName(4));
    }

    [Fact]
    public void UiTypeFlags_OpenAndCloseWithoutStoring()
    {
        // The current flags are set first because both helpers combine the given flag with
        // curUIType.
        UIManager.curUIType = UIManager.UIType.Menu | UIManager.UIType.Upgrade;
        Assert.Equal(UIManager.UIType.Menu, UIManager.UIType.Upgrade.CloseTargetType());
        Assert.Equal(UIManager.UIType.Menu | UIManager.UIType.Upgrade | UIManager.UIType.Ball, UIManager.UIType.Ball.OpenTargetType());
        // Both calls only return the combined value and leave curUIType as it was.
        Assert.Equal(UIManager.UIType.Menu | UIManager.UIType.Upgrade, UIManager.curUIType);
    }
}
