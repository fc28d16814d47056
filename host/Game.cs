// The start: does Unity's part for src/ (scenes, frames, typed input, a printed screen) with the
// game server's stand-in on loopback.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game
{
  static GameServer server;
  public GameServer Server { get { return server; } }

  /// <summary>Starts afresh: the server stand-in, the WeChat account the sign-in answers as, and
  /// the first scene.</summary>
  public Game(string nickName, string headImgUrl = null, string playersFile = null)
  {
    server?.Stop();
    Engine.Reset();
    OneWaySDK.ready = false;
    ShareSDK.NickName = nickName;
    ShareSDK.HeadImgUrl = headImgUrl;
    server = new GameServer(playersFile);
    Scenes.Register(server.url);
    SceneManager.LoadScene("Root");
    Engine.Frame();
  }

  static void Main(string[] args)
  {
    var game = new Game(args.Length > 0 ? args[0] : null, args.Length > 1 ? args[1] : null, "players.json");
    Console.Write(game.Screen());
    string line;
    while ((line = Console.ReadLine()) != null) Console.Write(game.Do(line));
  }

  static GameObject Active(string name, Func<GameObject, bool> has)
  {
    return Engine.all.FirstOrDefault(g => g.name == name && g.activeInHierarchy && has(g));
  }

  /// <summary>Carries out one command and answers the screen after it; a line it does not know,
  /// or a name with nothing active behind it, is said on standard error and skipped.</summary>
  public string Do(string line)
  {
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float n = 0;
    bool number = w.Length > 1 && float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out n);
    GameObject target = w.Length > 1 ? Active(w[1], g => w[0] == "click" ? g.GetComponent<Button>() != null : g.GetComponent<IDragHandler>() != null) : null;
    if (w.Length == 2 && w[0] == "wait" && number)
    {
      for (float t = 0; t < n - 0.0001f; t += Time.deltaTime) Engine.Frame();
      return Screen();
    }
    if (w.Length == 2 && w[0] == "click" && target)
    {
      var button = target.GetComponent<Button>();
      if (button.enabled) button.onClick.Invoke();
    }
    else if (w.Length == 3 && w[0] == "drag" && target && number)
    {
      var e = new PointerEventData { delta = new Vector2(n, 0) };
      target.GetComponent<IBeginDragHandler>()?.OnBeginDrag(e);
      target.GetComponent<IDragHandler>().OnDrag(e);
      target.GetComponent<IEndDragHandler>()?.OnEndDrag(e);
    }
    else if (w.Length == 2 && w[0] == "key" && (w[1] == "left" || w[1] == "right"))
      Engine.PressKey(w[1] == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow);
    else if (w.Length == 2 && w[0] == "gyro" && number)
      Engine.SetGyro(n);
    else
    {
      Console.Error.WriteLine("skipped: " + line);
      return "";
    }
    Engine.Frame();
    return Screen();
  }

  /// <summary>A line for each active object under the canvas, then in the game the current toy.</summary>
  public string Screen()
  {
    var s = new StringBuilder();
    var canvas = Engine.all.FirstOrDefault(g => g.name == "Canvas" && g.transform.parent is null);
    if (canvas) Print(canvas.transform, 0, s);
    var toy = Engine.scene == "game" ? GameManager.Instance.curToy : null;
    if (toy) s.AppendLine("toy: " + toy.name + " at " + toy.transform.position + " turned " + toy.transform.eulerAngles);
    return s.AppendLine().ToString();
  }

  static void Print(Transform t, int depth, StringBuilder s)
  {
    for (int i = 0; i < t.childCount; i++)
    {
      var g = t.GetChild(i).gameObject;
      if (!g.activeSelf) continue;
      var text = g.GetComponent<Text>();
      var button = g.GetComponent<Button>();
      var image = g.GetComponent<RawImage>();
      s.Append(' ', 2 * depth).AppendLine(text ? g.name + ": " + text.text
        : button ? "[" + g.name + "]" + (button.enabled ? "" : " off")
        : image && image.texture ? g.name + " (image)" : g.name);
      Print(g.transform, depth + 1, s);
    }
  }
}
