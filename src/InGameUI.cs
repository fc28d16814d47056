/*
 * HUD that redraws speed and distance from GameManager every frame, while the coin text changes
 * only when CoinUpdate is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameUI : MonoBehaviour {
  public Text tex_Speed;
  public Text tex_Dis;
  public Text tex_Coin;

  public void ResetUI()
  {
    tex_Coin.text = tex_Speed.text = "0";
    tex_Dis.text = "0";
  }

  public void Update()
  {
    // The cast truncates, e.g. a speed of 12.9 shows as "12".
    tex_Speed.text = ((int)GameManager.Instance.speed).ToString();
    tex_Dis.text = GameManager.Instance.distance.ToString("F2");
  }

  public void CoinUpdate()
  {
    tex_Coin.text = GameManager.Instance.coinCount.ToString();
  }
}
