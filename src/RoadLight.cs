/*
 * Destroys itself when a Toy-tagged collider enters, reporting a road-light hit.
 */
using UnityEngine;

public class RoadLight : MonoBehaviour {

	private void OnTriggerEnter(Collider other) {
		if (other.tag == "Toy") {
			GameManager.Instance.OnHitRoadLight ();
			Destroy (gameObject);
		}
	}

}
