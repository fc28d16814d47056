/*
 * Plays whole runs through the Game host's text commands. Play.SignIn reaches the menu. Run.WindUp
 * presses start, sets a gyro rate and spins until the run begins. Run.ToResults caps the toy's top
 * speed at 1 and waits for the results screen. Assertions read the screen dump together with the
 * GameManager and DataManager singletons and the fake server's player row. The tests cover the
 * wind-up countdown, speed and distance, lanes, collisions, results remarks, sharing, ads and
 * resetting for the next run.
 */
using System;
using UnityEngine;
using Xunit;

public class RunTests
{
  [Fact]
  public void WindUpCountsDownTenSecondsAndBackReturnsToTheMenu()
  {
    var game = Play.SignIn();
    var gm = GameManager.Instance;
    game.Do("click btn_Start");
    var screen = game.Do("wait 1");
    // After start the toy is shown at a yaw of 90, and going back restores the menu yaw of 180.
    Assert.StartsWith("RotateUI\n  tex_Time: 10:00\n  [btn_Back]\n  [btn_Rotate]\ntoy: Toy0 at (0.00, 0.00, 0.00) turned (0.00, 90.00, 0.00)", screen);
    game.Do("click btn_Back");
    screen = game.Do("wait 0.5");
    Assert.StartsWith("MainUI", screen);
    Assert.Contains("turned (0.00, 180.00, 0.00)", screen);

    game.Do("click btn_Start");
    game.Do("wait 0.5");
    game.Do("gyro 6");
    // The countdown begins as soon as rotating starts, so the first frame already shows 9:98, five
    // more seconds show 4:98, and 4.99 after that reach 0:00.
    Assert.StartsWith("RotateUI\n  tex_Time: 9:98\ntoy", game.Do("click btn_Rotate"));
    Assert.False(gm.bgm.audios.isPlaying);
    Assert.Same(gm.sound.start, gm.sound.audios.lastOneShot);
    Assert.StartsWith("RotateUI\n  tex_Time: 4:98", game.Do("wait 5"));
    Assert.NotEqual(Quaternion.identity, gm.curToy.remontoir.transform.localRotation);
    game.Do("wait 4.99");
    Assert.Equal("0:00", gm.rotateUI.tex_Time.text);
    Assert.StartsWith("InGameUI", game.Do("wait 0.7"));
    // Power comes out as five times the size of the gyro rate: rate 6 gives 30 here, and rate -2
    // gives 10 in the next test.
    Assert.Equal(30, gm.roadMover.power, 0);
  }

  [Fact]
  public void RunSpeedsUpToTheToysTopWhilePowerLastsAndAFasterSpinRunsFurther()
  {
    var game = Play.SignIn();
    var gm = GameManager.Instance;
    gm.curToy.maxSpeed = 1;
    Run.WindUp(game, -2);
    Assert.Equal(new Vector3(0, -120, 2).ToString(), gm.curToy.transform.position.ToString());
    Assert.Equal(10, gm.roadMover.power, 0);
    Assert.Same(gm.bgm.ingamebgm, gm.bgm.audios.clip);
    Assert.True(gm.bgm.audios.isPlaying);
    Assert.Same(gm.sound.go, gm.sound.audios.lastOneShot);
    var screen = game.Do("wait 5");
    Assert.InRange(gm.speed, 1, 1.05f);
    Assert.Contains("tex_Speed: 1\n  tex_Dis: ", screen);
    Assert.Equal(gm.distance, float.Parse(gm.inGameUI.tex_Dis.text), 0);
    Assert.InRange(gm.distance - gm.roadMover.transform.position.z, 0, 0.1f);
    Assert.InRange(Vector3.Distance(gm.game_Camera.transform.position, gm.curToy.transform.position), 3, 5);
    // The farthest road piece sits 20 pieces of 4.34 back, at z = -86.8.
    Assert.Equal(-20 * 4.34f, gm.roadMover.lastRoad.transform.localPosition.z, 2);
    Assert.Equal(1, gm.roadMover.lastRoad.stuffs.childCount);
    game.Do("wait 7");
    // Twelve seconds in, the power is spent and the toy has slowed to a stop.
    Assert.InRange(gm.speed, -0.1f, 0);
    float slow = gm.distance;

    game = Play.SignIn();
    Run.ToResults(game, 4);
    // A gyro rate of 4 gives more power than -2, and the run goes more than half as far again.
    Assert.True(GameManager.Instance.distance > slow * 1.5f);
  }

  [Fact]
  public void LanesChangeOnlyDuringTheRunAndNeverPastTheOuterOnes()
  {
    var game = Play.SignIn();
    var toy = GameManager.Instance.curToy.transform;
    Func<string, float> x = line => { game.Do(line); game.Do("wait 0.3"); return toy.position.x; };
    game.Do("click btn_Start");
    game.Do("wait 0.5");
    game.Do("gyro 2");
    game.Do("click btn_Rotate");
    // Waiting only 10 seconds leaves the run not yet started, so the first key right is ignored
    // and x stays 0.
    game.Do("wait 10");
    Assert.Equal(0, x("key right"), 3);
    game.Do("wait 0.5");
    // Lanes lie at -1.4, 0 and 1.4. Key right moves toward negative x, and a further press at the
    // outer lane changes nothing.
    Assert.Equal(-1.4f, x("key right"), 3);
    Assert.Equal(-1.4f, x("key right"), 3);
    Assert.Equal(0, x("key left"), 3);
    // A swipe of 5 is too short to change lanes, while 6 is enough; a negative swipe moves toward
    // positive x.
    Assert.Equal(0, x("drag swipe 5"), 3);
    Assert.Equal(1.4f, x("drag swipe -6"), 3);
    Assert.Equal(1.4f, x("drag swipe -6"), 3);
    Assert.Equal(0, x("drag swipe 6"), 3);
  }

  static GameObject Meet(int stuff)
  {
    // The prefab's first child is placed on the toy, so the two overlap on the next frame and the
    // collision handling runs.
    var thing = UnityEngine.Object.Instantiate(GameManager.Instance.roadCreater.stuffs[stuff]).transform.GetChild(0);
    thing.position = GameManager.Instance.curToy.transform.position;
    return thing.gameObject;
  }

  [Fact]
  public void CoinsBarricadesAndRoadLightsActWhenTheToyMeetsThem()
  {
    var game = Play.SignIn();
    var gm = GameManager.Instance;
    Run.WindUp(game, 10);
    var coin = Meet(1);
    Assert.Contains("tex_Coin: 1", game.Do("wait 0.1"));
    // The coin counts as null once the game has destroyed it after pickup.
    Assert.True(coin == null);
    Assert.Same(gm.sound.coin, gm.sound.audios.lastOneShot);

    gm.roadMover.moveSpeed = 7;
    Meet(4);
    game.Do("wait 0.01");
    // At speed 7, one barricade cuts the speed to about 2 and a second one to about 0.
    Assert.InRange(gm.speed, 2, 2.1f);
    Assert.Same(gm.sound.hit, gm.sound.audios.lastOneShot);
    Meet(4);
    game.Do("wait 0.01");
    Assert.InRange(gm.speed, 0, 0.1f);

    game.Do("wait 2");
    Meet(10);
    game.Do("wait 0.01");
    // A road light plays its sound but leaves the speed near zero.
    Assert.InRange(gm.speed, 0, 0.1f);
    Assert.Same(gm.sound.roadLight, gm.sound.audios.lastOneShot);
  }

  [Fact]
  public void ResultsShowOneSecondAfterTheRunWithTheRemarkForTheBand()
  {
    var game = Play.SignIn();
    var gm = GameManager.Instance;
    gm.curToy.maxSpeed = 1;
    Run.WindUp(game, 2);
    string screen;
    // This loops until the toy stops. The screen is still InGameUI 0.9 s later and becomes
    // SettlementUI by 1.1 s, so results appear about one second after the stop.
    do screen = game.Do("wait 0.1"); while (gm.speed > 0);
    Assert.StartsWith("InGameUI", screen);
    Assert.StartsWith("InGameUI", game.Do("wait 0.9"));
    screen = game.Do("wait 0.2");
    Assert.StartsWith("SettlementUI\n  tex_Distance: " + gm.distance.ToString("F2") + "M\n  tex_Coin: +0\n", screen);
    Assert.Contains("newscore", screen);
    Assert.Same(gm.bgm.mainbgm, gm.bgm.audios.clip);
    Assert.True(gm.bgm.audios.isPlaying);

    // With a best score of 300, newscore shows only above 300. Each boundary value takes the lower
    // band's remark: 500 gives the same remark as 400.01, while 500.01 gets the top one.
    DataManager.Instance.highScroe = 300;
    var bands = new (float, string)[] {
      (500.01f, "我的天你怎么办到的"), (500, "天哪！手机都晕了！"), (400.01f, "天哪！手机都晕了！"),
      (400, "手机要飞上天啦！"), (350.01f, "手机要飞上天啦！"), (350, "买辆新车，你能跑的更远"),
      (300.01f, "买辆新车，你能跑的更远"), (300, "不错呦，换个姿势继续努力！"), (200, "看来你已经掌握要领了！"),
      (100, "一定是姿势不对~"), (50.01f, "一定是姿势不对~"), (50, "要按同一方向旋转手机") };
    foreach (var (distance, remark) in bands)
    {
      gm.distance = distance;
      gm.settlementUI.ShowInfo();
      Assert.Equal(remark, gm.settlementUI.tex_Say.text);
      Assert.Equal(distance > 300, gm.settlementUI.newscore.activeSelf);
    }
  }

  [Fact]
  public void ShareAddsAHundredCoinsOnce()
  {
    var game = Play.SignIn();
    Run.ToResults(game);
    var screen = game.Do("click btn_Share");
    Assert.Contains("tex_Coin: +100", screen);
    Assert.Contains("[btn_Share] off", screen);
    Assert.Contains("tex_Share: 已分享", screen);
    Assert.DoesNotContain("shareinfo", screen);
    // A second share adds nothing; the total stays at +100.
    Assert.Contains("tex_Coin: +100", game.Do("click btn_Share"));
  }

  [Fact]
  public void AdDoublesTheCoinsWhenOneIsReadyAndDoesNothingWhenNone()
  {
    Func<bool, string> clickAd = ready =>
    {
      var game = Play.SignIn();
      // OneWaySDK.ready decides whether an ad is available. With one ready, the 7 coins become 14;
      // with none, they stay 7 and the button still turns off.
      OneWaySDK.ready = ready;
      GameManager.Instance.coinCount = 7;
      Run.ToResults(game);
      return game.Do("click btn_Ads");
    };
    var screen = clickAd(true);
    Assert.Contains("tex_Coin: +14", screen);
    Assert.Contains("[btn_Ads] off", screen);
    Assert.Contains("tex_ad: 已观看", screen);
    Assert.DoesNotContain("adobj", screen);

    screen = clickAd(false);
    Assert.Contains("tex_Coin: +7", screen);
    Assert.Contains("[btn_Ads] off", screen);
    Assert.Contains("tex_ad: 暂无广告", screen);
  }

  [Fact]
  public void BackReportsTheResultAndResetsTheGameForTheNextRun()
  {
    var game = Play.SignIn();
    var gm = GameManager.Instance;
    gm.coinCount = 5;
    Run.ToResults(game);
    float distance = gm.distance;
    game.Do("click btn_Back");
    var screen = game.Do("wait 0.5");
    // The server and client both started at 0 gold, so the run's 5 coins become the gold total,
    // and the run's distance becomes the best score.
    Assert.Equal(5, game.Server.players[0].Gold);
    Assert.Equal(distance, game.Server.players[0].HighScore, 2);
    Assert.Equal(5, DataManager.Instance.gold);
    Assert.Equal(distance, DataManager.Instance.highScroe, 2);
    Assert.StartsWith("MainUI", screen);
    Assert.Contains("gold_text: 5", screen);
    Assert.Contains("toy: Toy0 at (0.00, 0.00, 0.00) turned (0.00, 180.00, 0.00)", screen);
    Assert.Equal(gm.game_Camera.defPos.ToString(), gm.game_Camera.transform.position.ToString());
    Assert.Equal(new Vector3(0, -120, 0).ToString(), gm.roadMover.transform.position.ToString());
    Assert.Equal(20, gm.roadMover.GetComponentsInChildren<RoadUnit>().Length);
    Assert.Equal(0, gm.coinCount + gm.distance);
    Assert.Equal("0", gm.inGameUI.tex_Dis.text);
    Assert.False(gm.settlementUI.gameObject.activeSelf);
    Assert.True(gm.rotateUI.btn_Rotate.gameObject.activeSelf);

    // The second run repeats the first run's distance and earns no coins, because the count was
    // reset to 0, so the gold stays at 5.
    Assert.Contains("tex_Distance: " + distance.ToString("F2") + "M", Run.ToResults(game));
    game.Do("click btn_Back");
    Assert.Contains("gold_text: 5", game.Do("wait 0.5"));
  }
}
