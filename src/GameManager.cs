/*
 * Singleton that drives a round: main menu, a 10-second gyroscope wind-up, the run, and the
 * settlement screen. OnClickStart begins the wind-up; Update counts it down, turns the toy's
 * remontoir by the gyro's z rate and accumulates power, then starts the toy, points the camera at
 * it and swaps the UI. StartRun passes the absolute power to RoadMover. RunningOver stops the toy
 * and shows settlement a second later, and OnResetGame restores camera, counters, road and UI for
 * another round.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoSingleton<GameManager>
{
  public ToyList list;
  public MainUI mainUI;
  public RotateUI rotateUI;
  public SettlementUI settlementUI;
  public GameCamera game_Camera;
  public InGameUI inGameUI;
  public ChartUI chartUI;

  bool inRotate;
  float rotateTimer;
  Vector3 gyrorate;
  float power;

  public Bgm bgm;
  public Sound sound;

  public Transform carPoint;
  public RoadCreater roadCreater;
  public RoadMover roadMover;

  float skyRot;

  public int coinCount { get; set; }
  public float distance { get; set; }
  public float speed { get; set; }

  [HideInInspector] public Toy curToy { get; private set; }

  void Awake()
  {
    // Restores the last chosen toy id saved in PlayerPrefs.
    if (PlayerPrefs.HasKey("ChooseId"))
    {
      DataManager.Instance.curChooseId = PlayerPrefs.GetInt("ChooseId");
    }
  }
  void Start()
  {
    roadCreater.CreatRoad();
    bgm.ChangeToMain();
  }
  public void StartRotate()
  {
    list.MoveToCurIndex();
    rotateUI.gameObject.SetActive(true);
  }

  void Update()
  {
    // The skybox turns one degree per second and wraps back to 0 at 360.
    RenderSettings.skybox.SetFloat("_Rotation", skyRot);
    skyRot += Time.deltaTime;
    if (skyRot >= 360)
    {
      skyRot = 0;
    }
    if (inRotate)
    {
      rotateTimer -= Time.deltaTime;
      // Shows the countdown with a colon, e.g. 7.5 becomes "7.50" then "7:50".
      rotateUI.tex_Time.text = rotateTimer.ToString("F2").Replace('.', ':');
      gyrorate = Input.gyro.rotationRateUnbiased;
      curToy.remontoir.transform.Rotate(curToy.remontoir.transform.up, gyrorate.z);
      // Power integrates the z rotation rate over time and halves it, e.g. a steady 2 per second
      // for 10 seconds gives 10.
      power += gyrorate.z * Time.deltaTime / 2;
      // The timer can overshoot below zero, so the text is forced to "0:00".
      if (rotateTimer <= 0)
      {
        rotateUI.tex_Time.text = "0:00";
        inRotate = false;
        Application.targetFrameRate = 40;
        curToy.SetToRun();
        game_Camera.target = curToy.gameObject.transform;
        game_Camera.StartFollowTarget();
        rotateUI.gameObject.SetActive(false);
        inGameUI.gameObject.SetActive(true);
      }
    }
  }

  public void SetCurToy(Toy _CurToy)
  {
    curToy = _CurToy;
    mainUI.ChangeCurToy();
  }

  public void OnBackToMain()
  {
    curToy.BackToDefRot();
    mainUI.gameObject.SetActive(true);
    mainUI.Back();
  }

  public void OnClickStart()
  {
    // Arms the countdown that Update runs; power restarts from zero each round.
    inRotate = true;
    power = 0;
    rotateTimer = 10f;
    Application.targetFrameRate = 0;
    Input.gyro.enabled = true;
    bgm.Stop();
    sound.PlayStart();
  }

  public void StartRun()
  {
    roadMover.StartMove();
    // The absolute value makes winding in either direction count the same.
    roadMover.power = Mathf.Abs(power);
    bgm.ChangToInGame();
    sound.PlayGo();
  }

  public void TurnRight()
  {
    // Steering input is ignored until a toy has been set.
    if (curToy != null)
      curToy.TurnRight();
  }

  public void TurnLeft()
  {
    if (curToy != null)
      curToy.TurnLeft();
  }

  public void RunningOver()
  {
    curToy.speed = 0;
    curToy.StopRun();
    // The settlement screen waits one second while the background music already switches back to
    // main.
    StartCoroutine(WaitForShowFinal());
    bgm.ChangeToMain();
  }

  public void AddCoin()
  {
    coinCount++;
    inGameUI.CoinUpdate();
    sound.PlayCoin();
  }

  public void OnHitBarricade()
  {
    roadMover.OnHitBarricade();
    sound.Playhit();
    game_Camera.ShakeCamera();
  }

  public void OnHitRoadLight()
  {
    roadMover.OnHitRoadLight();
    sound.PlayhitRoadLight();
    game_Camera.ShakeCamera();
  }

  IEnumerator WaitForShowFinal()
  {
    yield return new WaitForSeconds(1f);
    inGameUI.gameObject.SetActive(false);
    settlementUI.gameObject.SetActive(true);
    settlementUI.ShowInfo();
  }

  public void ResetGame()
  {
    // Only sends distance and coin count to NetworkManager; the scene state itself is restored in
    // OnResetGame.
    NetworkManager.Instance.OnGameResult(distance, coinCount);
  }

  public void OnResetGame()
  {
    mainUI.gameObject.SetActive(true);
    curToy.BackToDef();
    mainUI.Back();
    rotateUI.btn_Rotate.gameObject.SetActive(true);
    game_Camera.ResetGame();
    coinCount = 0;
    distance = 0;
    // The moving road is reset before a new road is built for the next round.
    roadMover.ResetRoad();
    roadCreater.CreatRoad();
    inGameUI.ResetUI();
    settlementUI.gameObject.SetActive(false);
  }

  public void OnBuyCar()
  {
    mainUI.OnBuySccusse();
    curToy.ResetMat();
  }

  public void OnOpenChartUI()
  {
    chartUI.gameObject.SetActive(true);
  }
}
