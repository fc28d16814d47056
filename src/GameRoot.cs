/*
 * Persistent root that survives scene loads, caps the frame rate at 40 and loads the Login scene
 * on Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameRoot : MonoSingleton<GameRoot>
{
  private void Awake()
  {
    DontDestroyOnLoad(gameObject);
    Application.targetFrameRate = 40;
  }
  void Start()
  {
    LoadLevel("Login");
  }
  public void LoadLevel(string _LevelName)
  {
    SceneManager.LoadScene(_LevelName);
  }
}
