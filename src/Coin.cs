using UnityEngine;

public class Coin : MonoBehaviour {

	 
	/// <summary>
	/// Destroyed on pickup so the same coin cannot count twice.
	/// </summary>
	private void OnTriggerEnter(Collider other) {
		if (other.tag == "Toy") {
			GameManager.Instance.AddCoin ();
			Destroy (gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate (Vector3.right,60*Time.deltaTime);
	}

}
