using System.Linq;
using UnityEngine;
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

  public static GameObject Find(string name) { return Engine.all.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
}
