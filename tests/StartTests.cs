/*
 * Checks that a first start lands on the Games screen with the default money, rank and name. Money
 * added before a quit is kept after the restart: 10 plus 5 shows as $15.00.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartOpensTheGamesScreenAndASecondStartKeepsTheMoney()
    {
        World.Start();
        Assert.Equal("game", World.Scene);
        Assert.Equal(BaseScreen.State.Active, World.Get<GamesScreen>().CurrState);
        string shown = World.Do("show GameSceneManager");
        Assert.Contains("tMoney: $10.00", shown);
        Assert.Contains("textRank: SILVER I", shown);
        Assert.Contains("textPlayerName: PLAYER", shown);

        PlayerData.Instance.ChangeMoney(5, PlayerData.MoneyTypeEarn.Other);
        World.Do("quit");
        World.Restart();
        Assert.Contains("tMoney: $15.00", World.Do("show GameSceneManager"));
    }
}
