/*
 * Builds the road from copies of one RoadUnit handed to RoadMover, and stocks units with randomly
 * picked obstacle prefabs.
 */
using UnityEngine;

public class RoadCreater : MonoBehaviour {

	public RoadUnit roadUnit;
	public RoadMover mover;
	public StuffUnit[] stuffs;
	private int times = 0;
	private int r;

	public void CreatRoad(){
		// Makes 20 units; only the last nine (i from 11 to 19) get stuff, leaving a clear stretch
		// at the start.
		for (int i = 0; i < 20; i++) {
			RoadUnit tempUnit = GameObject.Instantiate (roadUnit.gameObject).GetComponent<RoadUnit>();
			if (i > 10) {
				tempUnit.AddStuffUnit (GameObject.Instantiate (stuffs [RandomStuffIndex()].gameObject).GetComponent<StuffUnit> ());
			}
			mover.AddRoad (tempUnit);
		}
	}

	public void AddStuff(RoadUnit _road){
		_road.DeletStuffGroup ();
		_road.AddStuffUnit (GameObject.Instantiate (stuffs [RandomStuffIndex()].gameObject).GetComponent<StuffUnit> ());
	}

	/// <summary>
	/// Cycles over five calls with ranges 0-2, 0-2, 0-7, 0-2, then 0-10 and a reset, so stuffs
	/// needs at least 11 entries.
	/// </summary>
	private int RandomStuffIndex(){
		times++;
		switch (times) {
		case 1:
			r = UnityEngine.Random.Range (0, 3);
			break;
		case 2:
			r = UnityEngine.Random.Range (0, 3);
			break;
		case 3:
			r = UnityEngine.Random.Range (0, 8);
			break;
		case 4:
			r = UnityEngine.Random.Range (0, 3);
			break;
		case 5:
			r = UnityEngine.Random.Range (0, 11);
			times = 0;
			break;
		default:
			break;
		}
		return r;
	}
}
