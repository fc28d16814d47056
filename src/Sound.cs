/*
 * Plays each game sound effect as a one-shot on a single AudioSource, so effects can overlap
 * without cutting each other off.
 */
using UnityEngine;

public class Sound : MonoBehaviour {

	public AudioSource audios;
	public AudioClip start,go,coin,button,hit,roadLight;

	public void PlayStart(){
		audios.PlayOneShot (start);
	}

	public void PlayGo(){
		audios.PlayOneShot (go);
	}

    public void PlayCoin()
    {
        audios.PlayOneShot(coin);
    }

	public void PlayButton(){
		audios.PlayOneShot (button);
	}

    public void Playhit()
    {
        audios.PlayOneShot(hit);
    }
    public void PlayhitRoadLight()
    {
        audios.PlayOneShot(roadLight);
    }
}
