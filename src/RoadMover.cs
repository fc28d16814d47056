/*
 * Moves the road under the toy and recycles a fixed queue of road units so the road seems endless.
 * Units are spaced perDis apart along negative z. Each time the mover has travelled perDis, the
 * oldest unit goes behind the newest and is restocked through RoadCreater. Update also runs the
 * speed model and reports speed and distance to GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoadMover : MonoBehaviour {

	Queue<RoadUnit> unitQueue = new Queue<RoadUnit>();
	public RoadUnit lastRoad;
	private bool moving = false;
	private const float perDis = 4.34f;
	public float power;
    [HideInInspector]
	public float moveSpeed;
	private float curDis;
	private int moveCount;

	public void AddRoad(RoadUnit _Road){
		unitQueue.Enqueue (_Road);
		_Road.transform.SetParent (transform);
		if (lastRoad != null) {
			_Road.transform.localPosition = new Vector3 (0, 0, lastRoad.transform.localPosition.z - perDis);
		} else {
			_Road.transform.localPosition = new Vector3 (0, 0, 0);
		}
		lastRoad = _Road;
	}

	public void StartMove(){
		moving = true;
	}

	private void Update() {
		if (moving) {
			// power is a budget in seconds: while it lasts, speed grows by one per second up to
			// the toy's maxSpeed, then falls by one per second until zero ends the run.
			if (power >= 0) {
				power -= Time.deltaTime;
				if (moveSpeed < GameManager.Instance.curToy.maxSpeed) {
					moveSpeed += Time.deltaTime;
				}
            } else {
				moveSpeed -= Time.deltaTime;
                if (moveSpeed <= 0)
                {
                    moving = false;
                    GameManager.Instance.RunningOver();
                }
            }
			GameManager.Instance.speed = moveSpeed;
			GameManager.Instance.curToy.speed = moveSpeed;
			curDis += Time.deltaTime * moveSpeed;
			GameManager.Instance.distance += Time.deltaTime * moveSpeed;
			transform.Translate (Vector3.forward * Time.deltaTime * moveSpeed);
			if (curDis >= perDis) {
				moveCount++;
				RoadUnit tempRoadUnit = unitQueue.Dequeue ();
				tempRoadUnit.transform.localPosition = new Vector3 (0, 0, lastRoad.transform.localPosition.z - perDis);
				lastRoad = tempRoadUnit;
				GameManager.Instance.roadCreater.AddStuff (lastRoad);
				unitQueue.Enqueue (tempRoadUnit);
				curDis = 0;
				// Snaps the mover to its exact position so drift cannot build up; for example,
				// moveCount 3 gives z 13.02 at y -120.
				transform.position = Vector3.up * -120 + Vector3.forward * perDis * moveCount;
			}
		} 
	}

	public void OnHitBarricade(){
		// Cuts speed by 5 without going below zero: 8 becomes 3, and 3 becomes 0.
		moveSpeed = Mathf.Clamp (moveSpeed - 5, 0, moveSpeed);
	}
    public void OnHitRoadLight()
    {
        moveSpeed = 0;
    }

	public void ResetRoad(){
		transform.position = new Vector3 (0, -120, 0);
		moving = false;
		RoadUnit[] roads = GetComponentsInChildren<RoadUnit> ();
		for (int i = 0; i < roads.Length; i++) {
			Destroy (roads [i].gameObject);
		}
		unitQueue.Clear ();
		power = 0;
		moveSpeed = 0;
		moveCount = 0;
		curDis = 0;
		lastRoad = null;
	}

}
