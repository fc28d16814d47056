using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host and signs in, as a player types it.</summary>
public static class Play
{
  public static Game SignIn(string nickName = "Ming", string headImgUrl = null, System.Action<GameServer> before = null)
  {
    var game = new Game(nickName, headImgUrl);
    before?.Invoke(game.Server);
    game.Do("wait 1.1");
    game.Do("click btn_WeChat");
    game.Do("wait 0.2");
    return game;
  }
}

public static class Run
{
  /// <summary>Starts the wind-up at that gyro rate and waits until the run has started.</summary>
  public static void WindUp(Game game, int gyro)
  {
    game.Do("click btn_Start");
    game.Do("wait 0.5");
    game.Do("gyro " + gyro);
    game.Do("click btn_Rotate");
    game.Do("wait 10.7");
  }

  /// <summary>A slow run (the toy's top speed 1) that reaches no obstacle, to its results.</summary>
  public static string ToResults(Game game, int gyro = 2)
  {
    GameManager.Instance.curToy.maxSpeed = 1;
    WindUp(game, gyro);
    for (int i = 0; i < 100; i++)
    {
      var screen = game.Do("wait 1");
      if (screen.Contains("SettlementUI")) return screen;
    }
    return null;
  }
}
