// The scenes, built in code as the Unity scenes would hold them; art is blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
  public static void Register(string serverurl)
  {
    Engine.Scene("Root", () =>
    {
      var root = new GameObject("GameRoot");
      root.AddComponent<GameRoot>();
      root.AddComponent<DataManager>();
      root.AddComponent<NetworkManager>().serverurl = serverurl;
      root.AddComponent<MessengerHelper>();
    });
    Engine.Scene("Login", Login);
    Engine.Scene("game", Game);
  }

  static void Login()
  {
    var login = new GameObject("Canvas").AddComponent<LoginManager>();
    login.ssdk = new GameObject("ShareSDK").AddComponent<ShareSDK>();
    Wire(login);
    login.btn_WeChat.gameObject.SetActive(false);
    login.loginSuccess.SetActive(false);
    login.loginFail.gameObject.SetActive(false);
  }

  static void Game()
  {
    var gm = new GameObject("GameManager").AddComponent<GameManager>();
    var canvas = new GameObject("Canvas").transform;
    gm.mainUI = Panel<MainUI>(canvas, true);
    gm.mainUI.tex_Buy.transform.SetParent(gm.mainUI.btn_Buy.transform);
    gm.mainUI.top.localPosition = new Vector3(0, 880, 0);
    gm.mainUI.buy_bg.SetActive(false);
    gm.rotateUI = Panel<RotateUI>(canvas, false);
    gm.settlementUI = Panel<SettlementUI>(canvas, false);
    gm.inGameUI = Panel<InGameUI>(canvas, false);
    Child<UIMover>(gm.inGameUI.transform, "swipe");
    gm.inGameUI.ResetUI();
    var chart = gm.chartUI = Panel<ChartUI>(canvas, false);
    chart.info.SetActive(false);
    chart.names = Many<Text>(chart.info.transform, "name", 20);
    chart.diss = Many<Text>(chart.info.transform, "dis", 20);
    chart.icons = Many<RawImage>(chart.info.transform, "icon", 3);
    new GameObject("ShareSDK").AddComponent<ShareSDK>();

    var cam = gm.game_Camera = new GameObject("GameCamera").AddComponent<GameCamera>();
    cam.audioPlay = Child<AudioSource>(cam.transform, "audioPlay");
    cam.btn_audioPlay = Child<AudioSource>(cam.transform, "btn_audioPlay");
    cam.transform.position = cam.defPos;
    cam.transform.rotation = cam.defRot;
    gm.bgm = Wire(new GameObject("Bgm").AddComponent<Bgm>());
    gm.sound = Wire(new GameObject("Sound").AddComponent<Sound>());

    gm.list = Wire(new GameObject("ToyList").AddComponent<ToyList>());
    for (int i = 0; i < 3; i++)
    {
      var toy = Wire(Child<Toy>(gm.list.transform, "Toy" + i));
      toy.Id = i;
      toy.gold = 150 * i;
      toy.maxSpeed = 8 + 2 * i;
      toy.tag = "Toy";
      toy.gameObject.AddComponent<Collider>();
      toy.transform.localPosition = new Vector3(-4 * i, 0, 0);
      toy.transform.localRotation = toy.inListRot = Quaternion.Euler(0, 180, 0);
      toy.rotateRot = Quaternion.Euler(0, 90, 0);
      Child<Renderer>(toy.transform, "body").material = new Material { name = "body" + i };
      Child<Renderer>(toy.transform, "wheels").material = new Material { name = "wheels" + i };
      gm.list.toys.Add(toy);
    }

    gm.roadMover = new GameObject("RoadMover").AddComponent<RoadMover>();
    gm.roadMover.transform.position = new Vector3(0, -120, 0);
    gm.carPoint = new GameObject("carPoint").transform;
    gm.carPoint.position = new Vector3(0, -120, 2);
    gm.carPoint.rotation = Quaternion.Euler(0, 180, 0);
    var creater = gm.roadCreater = new GameObject("RoadCreater").AddComponent<RoadCreater>();
    creater.mover = gm.roadMover;
    var prefabs = new GameObject("Prefabs").transform;
    prefabs.gameObject.SetActive(false);
    creater.roadUnit = Child<RoadUnit>(prefabs, "RoadUnit");
    creater.roadUnit.stuffs = Child<Transform>(creater.roadUnit.transform, "stuffs");
    creater.stuffs = new StuffUnit[11];
    for (int k = 0; k < 11; k++)
    {
      var stuff = creater.stuffs[k] = Child<StuffUnit>(prefabs, "Stuff" + k);
      var thing = Child(stuff.transform, "thing", k < 3 ? typeof(Coin) : k < 8 ? typeof(Barricade) : typeof(RoadLight));
      thing.name = thing.GetType().Name;
      thing.gameObject.AddComponent<Collider>();
      thing.transform.localPosition = new Vector3((k % 3 - 1) * 1.4f, 0, 0);
    }
  }

  /// <summary>
  /// Makes a child object, named as the field, for each empty public field of the component that
  /// names an object; a material or clip gets a blank placeholder.
  /// </summary>
  public static T Wire<T>(T c) where T : Component
  {
    foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
    {
      var t = f.FieldType;
      if (f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector))) continue;
      if (t == typeof(GameObject)) f.SetValue(c, Child<Transform>(c.transform, f.Name).gameObject);
      else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(c, Child(c.transform, f.Name, t));
      else if (t == typeof(Material) || t == typeof(AudioClip))
      {
        var placeholder = (UnityEngine.Object)Activator.CreateInstance(t);
        placeholder.name = f.Name;
        f.SetValue(c, placeholder);
      }
    }
    return c;
  }

  static Component Child(Transform parent, string name, Type t)
  {
    var go = new GameObject(name);
    go.transform.SetParent(parent, false);
    return t == typeof(Transform) ? go.transform : go.AddComponent(t);
  }

  static T Child<T>(Transform parent, string name) where T : Component { return (T)Child(parent, name, typeof(T)); }

  static T Panel<T>(Transform canvas, bool shown) where T : Component
  {
    var panel = Wire(Child<T>(canvas, typeof(T).Name));
    panel.gameObject.SetActive(shown);
    return panel;
  }

  static T[] Many<T>(Transform parent, string name, int n) where T : Component
  {
    return Enumerable.Range(0, n).Select(i => Child<T>(parent, name + i)).ToArray();
  }
}
