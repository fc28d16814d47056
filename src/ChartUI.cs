/*
 * Leaderboard panel that shows 20 names and distances from DataManager, with icons for the first
 * three. InjectData hides the loading object, fills the texts and reveals the info panel. The back
 * button shows the loading object again and hides the panel and itself, so the next opening starts
 * in the loading state until InjectData runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ChartUI : MonoBehaviour {
  public Button m_btn_Back;

  public RawImage[] icons;
  public Text[] names;
  public Text[] diss;
  //for net
  public GameObject loading;
  public GameObject info;

  /// <summary>
  /// The listener is added here and removed in OnDisable, so reopening the panel does not stack
  /// duplicate handlers.
  /// </summary>
  void OnEnable()
  {
    m_btn_Back.onClick.AddListener(OnClickBack);
  }

  void OnClickBack()
  {
    loading.gameObject.SetActive(true);
    info.gameObject.SetActive(false);
    gameObject.SetActive(false);
  }

  public void InjectData()
  {
    loading.gameObject.SetActive(false);
    // Assumes names and diss hold at least 20 entries, matching the 20-slot arrays in DataManager.
    for (int i = 0; i < 20; i++)
    {
      // A null name leaves the text from the previous fill in place.
      if (DataManager.Instance.chartnames[i] != null)
        names[i].text = DataManager.Instance.chartnames[i];
      // Two decimals, e.g. 3.456 shows as "3.46".
      diss[i].text = DataManager.Instance.chartdiss[i].ToString("F2");
      // Only the first three ranks have icons, matching charttexture's three slots.
      if (i < 3)
      {
        if (DataManager.Instance.charttexture[i] != null)
          icons[i].texture = DataManager.Instance.charttexture[i];
      }
      info.gameObject.SetActive(true);
    }
  }

  void OnDisable()
  {
    m_btn_Back.onClick.RemoveListener(OnClickBack);
  }
}
