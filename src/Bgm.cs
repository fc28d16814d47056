/*
 * Switches one AudioSource between a main and an in-game clip by stopping it, swapping the clip
 * and playing again; Stop only silences it.
 */
using UnityEngine;

public class Bgm : MonoBehaviour {
  public AudioSource audios;
  public AudioClip mainbgm;
  public AudioClip ingamebgm;

  public void ChangeToMain()
  {
    audios.Stop();
    audios.clip = mainbgm;
    audios.Play();
  }

  public void ChangToInGame()
  {
    audios.Stop();
    audios.clip = ingamebgm;
    audios.Play();
  }

  public void Stop()
  {
    audios.Stop();
  }
}
