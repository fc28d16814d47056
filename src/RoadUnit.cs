/*
 * Holds at most one stuff unit under the stuffs anchor; DeletStuffGroup destroys it so
 * AddStuffUnit can place another.
 */
using UnityEngine;

public class RoadUnit : MonoBehaviour {

	public Transform stuffs;
	private StuffUnit stuffUnit;

	public void DeletStuffGroup(){
		if (stuffUnit != null) {
			Destroy (stuffUnit.gameObject);
		}
	}

	public void AddStuffUnit(StuffUnit _StuffUnit){
		_StuffUnit.transform.SetParent (stuffs);
		_StuffUnit.transform.localPosition = Vector3.zero;
		stuffUnit = _StuffUnit;
	}

}
