/*
 * Singleton holding player profile values, owned car ids and the leaderboard arrays that ChartUI
 * reads; Start initialises OneWaySDK.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataManager : MonoSingleton<DataManager> {
  public string playerName;
  public string resId;
  public string headimgurl;
  public int Id;
  public int gold;
  public float highScroe;
  public bool isFirst;
  public Texture headImg;
  public int adcount;
  public int curChooseId;
  public int myChart;

  public List<int> cars = new List<int>();

  /// <summary>
  /// Twenty ranks for names and distances, but textures only for the top three.
  /// </summary>
  public string[] chartnames = new string[20];
  public float[] chartdiss = new float[20];
  public Texture[] charttexture = new Texture[3];

  private void Start()
  {
    OneWaySDK.init("YOUR_ONEWAY_APP_ID", "YOUR_ONEWAY_APP_ID", false);
  }
}
