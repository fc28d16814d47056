// A plain stand-in for the game's server (not the real server): an HttpListener on 127.0.0.1 at a
// free port answering NetworkManager's four calls. A player's row is the JSON array
// [Id, ReqId, NickName, Gold, Cars, HighScore, HeadImgUrl]; the players are kept in a JSON file when
// one is named.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

public class GameServer
{
  public class Player
  {
    public int Id { get; set; }
    public string ReqId { get; set; }
    public string NickName { get; set; }
    public int Gold { get; set; }
    public string Cars { get; set; }
    public double HighScore { get; set; }
    public string HeadImgUrl { get; set; }
    public object[] Row() { return new object[] { Id, ReqId, NickName, Gold, Cars, HighScore, HeadImgUrl }; }
  }

  public readonly List<Player> players = new List<Player>();
  public readonly string url;
  readonly string file;
  readonly HttpListener listener = new HttpListener();

  public GameServer(string file = null)
  {
    this.file = file;
    if (file != null && File.Exists(file)) players = JsonSerializer.Deserialize<List<Player>>(File.ReadAllText(file));
    var probe = new TcpListener(IPAddress.Loopback, 0);
    probe.Start();
    url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
    probe.Stop();
    listener.Prefixes.Add(url + "/");
    listener.Start();
    new System.Threading.Thread(Serve) { IsBackground = true }.Start();
  }

  public void Stop() { listener.Close(); }

  void Serve()
  {
    while (listener.IsListening)
    {
      HttpListenerContext c;
      try { c = listener.GetContext(); } catch (Exception) { return; }
      int status = 200;
      string answer;
      try { lock (players) answer = Answer(c.Request.Url.AbsolutePath, new StreamReader(c.Request.InputStream).ReadToEnd()); }
      catch (Exception e) { status = 400; answer = e.Message; }
      if (answer == null) { status = 404; answer = "not found"; }
      var bytes = Encoding.UTF8.GetBytes(answer);
      c.Response.StatusCode = status;
      c.Response.OutputStream.Write(bytes, 0, bytes.Length);
      c.Response.Close();
    }
  }

  string Answer(string path, string body)
  {
    if (path.StartsWith("/getChart/"))
    {
      var board = players.OrderByDescending(p => p.HighScore).ThenBy(p => p.Id).ToList();
      int id = int.Parse(path.Substring(10));
      return "[" + (board.FindIndex(p => p.Id == id) + 1) + "]" + JsonSerializer.Serialize(board.Take(20).Select(p => p.Row()));
    }
    var q = JsonDocument.Parse(body).RootElement;
    Player player;
    switch (path)
    {
      case "/login":
        string reqId = q.GetProperty("ReqId").GetString();
        player = players.FirstOrDefault(p => p.ReqId == reqId);
        if (player == null)
          players.Add(player = new Player { Id = players.Count + 1, ReqId = reqId, Cars = "0" });
        player.NickName = q.GetProperty("NickName").GetString();
        player.HeadImgUrl = q.GetProperty("HeadImgUrl").GetString();
        break;
      case "/gameResult":
        player = players.First(p => p.Id == q.GetProperty("Id").GetInt32());
        player.Gold += q.GetProperty("AddCoin").GetInt32();
        player.HighScore = Math.Max(player.HighScore, q.GetProperty("Dis").GetDouble());
        break;
      case "/buycar":
        player = players.First(p => p.Id == q.GetProperty("Id").GetInt32());
        int coin = q.GetProperty("ToyCoin").GetInt32();
        if (player.Gold < coin) throw new InvalidOperationException("not enough gold");
        player.Gold -= coin;
        player.Cars += "," + q.GetProperty("ToyId").GetInt32();
        break;
      default:
        return null;
    }
    if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(players));
    return JsonSerializer.Serialize(player.Row());
  }
}
