/*
 * Checks that btn_WeChat appears only between 0.5 and 1.1 seconds after start, and that signing in
 * as Ming loads the game scene with the server row's Id, gold and owned toys.
 */
using Xunit;

public class StartTests
{
  [Fact]
  public void WeChatSignInLoadsTheGameWithThePlayersRow()
  {
    var game = new Game("Ming");
    game.Server.players.Add(new GameServer.Player { Id = 7, ReqId = "wx_Ming", Gold = 300, Cars = "0,2", HeadImgUrl = "" });
    // The "0,2" Cars string from the row is parsed into owned toys 0 and 2.
    Assert.DoesNotContain("btn_WeChat", game.Do("wait 0.5"));
    Assert.Contains("[btn_WeChat]", game.Do("wait 0.6"));
    game.Do("click btn_WeChat");
    var screen = game.Do("wait 0.2");
    Assert.Equal("game", UnityEngine.Engine.scene);
    Assert.Contains("tex_NickName: Ming", screen);
    Assert.Contains("gold_text: 300", screen);
    Assert.Equal(7, DataManager.Instance.Id);
    Assert.Equal(300, DataManager.Instance.gold);
    Assert.Equal(new[] { 0, 2 }, DataManager.Instance.cars);
  }
}
