using UnityEngine;

/// <summary>
/// Marker component for stuff prefabs placed on road units.
/// </summary>
public class StuffUnit : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
