/*
 * Component deriving from MonoSingleton that holds one public AudioSource field.
 */
using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager> {
  public AudioSource PoolAudio;

  public void PlaySoundOneShot()
  {
  }
}
