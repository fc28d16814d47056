/*
 * Destroys itself when a Toy-tagged collider enters, reporting a barricade hit.
 */
using UnityEngine;

public class Barricade : MonoBehaviour {

	private void OnTriggerEnter(Collider other) {
		if (other.tag == "Toy") {
			GameManager.Instance.OnHitBarricade ();
			Destroy (gameObject);
		}
	}

}
