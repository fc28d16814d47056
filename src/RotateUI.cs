/*
 * Screen shown before the run: Rotate starts the game through GameManager and hides both buttons,
 * while Back returns to the main menu and closes this screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateUI : MonoBehaviour {

	public Text tex_Time;
	public Button btn_Back,btn_Rotate;

	private void OnEnable() {
		tex_Time.text = "10:00";
		btn_Back.onClick.AddListener (OnClickBack);
		btn_Rotate.onClick.AddListener (OnClickRotate);
		btn_Back.gameObject.SetActive (true);
	}

	private void OnClickRotate(){
		GameManager.Instance.OnClickStart ();
		btn_Rotate.gameObject.SetActive (false);
		btn_Back.gameObject.SetActive (false);
	}

	private void OnClickBack(){
		GameManager.Instance.OnBackToMain ();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Unwires what OnEnable wires so listeners do not stack.
	/// </summary>
	private void OnDisable() {
		btn_Back.onClick.RemoveListener (OnClickBack);
		btn_Rotate.onClick.RemoveListener (OnClickRotate);
	}

}
