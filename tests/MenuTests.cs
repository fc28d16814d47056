/*
 * Drives the menu through the Game host's text commands (wait, click, drag) and checks the
 * returned screen dump, the GameManager and DataManager singletons and the fake server's player
 * rows. Owner seeds a player row before sign-in, and Image writes bytes to a temp file so the head
 * image can be fetched from a local URL. The tests cover failed and retried sign-in, head images,
 * browsing toys, turning the shown toy, choosing and buying toys, and the leaderboard.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
  /// <summary>
  /// The returned action runs on the server before sign-in as "Ming". Cars is a comma-separated
  /// list of owned toy indexes, as "0,2" becomes { 0, 2 } in StartTests, and the ReqId matches the
  /// row that sign-in loads there.
  /// </summary>
  static System.Action<GameServer> Owner(int gold, string cars)
  {
    return s => s.players.Add(new GameServer.Player { Id = 1, ReqId = "wx_Ming", Gold = gold, Cars = cars, HeadImgUrl = "" });
  }

  static string Image(byte[] bytes)
  {
    var path = Path.GetTempFileName();
    File.WriteAllBytes(path, bytes);
    return new System.Uri(path).AbsoluteUri;
  }

  [Fact]
  public void SignInWithoutAnAccountShowsLoginFailAndCanBeTriedAgain()
  {
    // A null nickname makes sign-in fail; the one-second-plus wait is needed because btn_WeChat
    // only appears after about a second, as StartTests shows.
    var game = new Game(null);
    game.Do("wait 1.1");
    var screen = game.Do("click btn_WeChat");
    Assert.Contains("[loginFail]", screen);
    Assert.DoesNotContain("loginSuccess", screen);
    Assert.DoesNotContain("loginFail", game.Do("click loginFail"));
    Assert.Contains("[loginFail]", game.Do("click btn_WeChat"));
    Assert.Equal("Login", Engine.scene);

    var ssdk = Object.FindObjectOfType<cn.sharesdk.unity3d.ShareSDK>();
    cn.sharesdk.unity3d.ShareSDK.NickName = "Ming";
    // Delegate combination calls the added lambda before the existing handler, so the nickname is
    // cleared before the real handler reads it and sign-in still fails.
    ssdk.authHandler = ((id, state, type, data) => cn.sharesdk.unity3d.ShareSDK.NickName = null) + ssdk.authHandler;
    game.Do("click loginFail");
    screen = game.Do("click btn_WeChat");
    Assert.Contains("[loginFail]", screen);
    Assert.DoesNotContain("loginSuccess", screen);
  }

  [Fact]
  public void HeadImageIsFetchedAndABadUrlLeavesItAsItWas()
  {
    var url = Image(new byte[] { 1, 2, 3 });
    var game = Play.SignIn("Ming", url);
    Assert.Contains("img_head (image)", game.Screen());
    Assert.Equal(new byte[] { 1, 2, 3 }, ((Texture2D)GameManager.Instance.mainUI.img_head.texture).bytes);
    Assert.Equal(url, game.Server.players[0].HeadImgUrl);

    // The ".missing" suffix names a file that does not exist, so the download fails and img_head
    // gets no texture.
    game = Play.SignIn("Ming", url + ".missing");
    Assert.Null(GameManager.Instance.mainUI.img_head.texture);
  }

  [Fact]
  public void ArrowsBrowseTheToysAndShowWhatEachOneCanDo()
  {
    // Owning toys 0 and 1 with no gold. A left arrow on the first toy stays on toy 0, which is
    // already the chosen one.
    var game = Play.SignIn(before: Owner(0, "0,1"));
    var list = GameManager.Instance.list;
    Assert.Contains("img_Choosed", game.Do("click btn_LeftArr"));
    Assert.Same(list.toys[0], GameManager.Instance.curToy);

    var screen = game.Do("click btn_RightArr");
    Assert.Same(list.toys[1], GameManager.Instance.curToy);
    Assert.Contains("[btn_Choose]", screen);
    Assert.DoesNotContain("img_Choosed", screen);
    // Toy 1 sits at x = -4 in the list, so the list slides to x = 4 over half a second to bring it
    // to the centre (-4 + 4 = 0).
    Assert.Equal(-4f, list.toys[1].transform.localPosition.x);
    game.Do("wait 0.5");
    Assert.Equal(4f, list.transform.localPosition.x, 3);

    screen = game.Do("click btn_RightArr");
    // Toy 2 is not owned, so it shows a 300 price, the unknowMat material, and no choose button; a
    // further right arrow keeps it current, so browsing stops at toys[2].
    Assert.Contains("[btn_Buy]\n    tex_Buy: 300", screen);
    Assert.DoesNotContain("btn_Choose", screen);
    Assert.Same(list.unknowMat, list.toys[2].GetComponentsInChildren<Renderer>()[1].material);
    game.Do("click btn_RightArr");
    Assert.Same(list.toys[2], GameManager.Instance.curToy);
  }

  [Fact]
  public void DragTurnsTheToyAboutItsUpAxis()
  {
    var game = Play.SignIn();
    // The menu toy starts at a yaw of 180. Drag 30 turns it to 150 and drag -20 back to 170, so
    // each unit of drag takes one degree off the yaw.
    Assert.Contains("turned (0.00, 150.00, 0.00)", game.Do("drag drag 30"));
    Assert.Contains("turned (0.00, 170.00, 0.00)", game.Do("drag drag -20"));

    var toy = GameManager.Instance.curToy.transform;
    // With the toy tilted, an unchanged up vector after a drag shows the turn is about the toy's
    // own up axis rather than world Y.
    toy.localRotation = Quaternion.Euler(30, 180, 0);
    var up = toy.up.ToString();
    var turned = toy.eulerAngles.ToString();
    game.Do("drag drag 30");
    Assert.Equal(up, toy.up.ToString());
    Assert.NotEqual(turned, toy.eulerAngles.ToString());
  }

  [Fact]
  public void ChosenToyIsKeptAndRestoredWhenTheGameLoadsAgain()
  {
    var game = Play.SignIn(before: Owner(0, "0,1"));
    game.Do("click btn_RightArr");
    Assert.Contains("img_Choosed", game.Do("click btn_Choose"));
    Assert.Equal(1, DataManager.Instance.curChooseId);
    Assert.Equal(1, PlayerPrefs.GetInt("ChooseId"));

    // Clearing the in-memory choice before reloading the scene proves the restored value comes
    // from PlayerPrefs "ChooseId".
    DataManager.Instance.curChooseId = 0;
    SceneManager.LoadScene("game");
    var screen = game.Do("wait 0.5");
    Assert.Equal(1, DataManager.Instance.curChooseId);
    Assert.Contains("img_Choosed", screen);
    Assert.Contains("toy: Toy1 at (0.00, 0.00, 0.00)", screen);
    game.Do("click btn_LeftArr");
    game.Do("click btn_Start");
    Assert.Contains("toy: Toy1 at (0.00, 0.00, 0.00) turned (0.00, 90.00, 0.00)", game.Do("wait 1"));
  }

  [Fact]
  public void BuyingWithEnoughGoldAddsTheToyAndTooLittleSendsNothing()
  {
    // Starting with 200 gold and toy 0, buying toy 1 leaves 50, so it costs 150. Toy 2 at 300 is
    // then refused, with gold unchanged on both the server and the client.
    var game = Play.SignIn(before: Owner(200, "0"));
    var toy = GameManager.Instance.list.toys[1];
    game.Do("click btn_RightArr");
    var screen = game.Do("click btn_Buy");
    Assert.Contains("[btn_Choose]", screen);
    Assert.Contains("gold_text: 50", screen);
    Assert.DoesNotContain("buy_bg", screen);
    Assert.Equal(new[] { 0, 1 }, DataManager.Instance.cars);
    Assert.Equal("body1", toy.GetComponentsInChildren<Renderer>()[0].material.name);
    Assert.Equal("0,1", game.Server.players[0].Cars);

    game.Do("click btn_RightArr");
    screen = game.Do("click btn_Buy");
    Assert.Contains("[btn_Buy]", screen);
    Assert.DoesNotContain("buy_bg", screen);
    Assert.Equal(50, game.Server.players[0].Gold);
    Assert.Equal(50, DataManager.Instance.gold);

    game = Play.SignIn(before: Owner(200, "0"));
    // The server row is lowered to 100 after the client loaded 200, and buying the 150 toy is
    // refused.
    game.Server.players[0].Gold = 100;
    game.Do("click btn_RightArr");
    screen = game.Do("click btn_Buy");
    Assert.Contains("[btn_Buy]", screen);
    Assert.DoesNotContain("buy_bg", screen);
  }

  [Fact]
  public void LeaderboardShowsTheServersRowsBestFirst()
  {
    var url = Image(new byte[] { 9 });
    // Ming has no server row of his own here, yet he appears third with 0.00 and no icon. Scores
    // print with two decimals, so 300.126 shows as 300.13, and the board has twenty name slots.
    var game = Play.SignIn(before: s =>
    {
      s.players.Add(new GameServer.Player { Id = 1, ReqId = "a", NickName = "Ann", Cars = "0", HighScore = 12.5, HeadImgUrl = url });
      s.players.Add(new GameServer.Player { Id = 2, ReqId = "b", NickName = "Bo", Cars = "0", HighScore = 300.126, HeadImgUrl = url });
    });
    game.Do("click btn_Chart");
    var screen = game.Do("wait 0.2");
    Assert.Contains("ChartUI\n  [m_btn_Back]\n  info\n    name0: Bo\n    name1: Ann\n    name2: Ming\n", screen);
    Assert.Contains("name19: \n    dis0: 300.13\n    dis1: 12.50\n    dis2: 0.00\n", screen);
    Assert.Contains("icon0 (image)\n    icon1 (image)\n    icon2\n", screen);
    Assert.Equal(3, DataManager.Instance.myChart);

    // Leaving the chart puts it back in its loading state, with info hidden, ready for the next
    // open.
    Assert.DoesNotContain("ChartUI", game.Do("click m_btn_Back"));
    Assert.True(GameManager.Instance.chartUI.loading.activeSelf);
    Assert.False(GameManager.Instance.chartUI.info.activeSelf);
  }
}
