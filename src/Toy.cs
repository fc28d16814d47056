/*
 * Represents one selectable toy: it stores its list pose, price and top speed, tweens between
 * list, rotate and run poses, switches lanes during a run, and spins its remontoir with speed.
 * SetToRun moves the toy to GameManager's carPoint; when the rotation tween finishes, OnReadyToRun
 * starts the run and records three lane points.
 */
using UnityEngine;
using DG.Tweening;

public class Toy : MonoBehaviour {

	public int Id;
	private Material[] mats = new Material[2];
	private Renderer[] renders;
	public GameObject remontoir;
	public Quaternion inListRot;
	public int gold;
	public float maxSpeed;
	public Quaternion rotateRot;
	public Vector3 inlistPos;
	public float speed;
	private bool isRunning = false;
	int pos;
	bool isSwim;
	Vector3 centerPos ,leftPos,rightPos;

	private void Awake() {
		inlistPos = transform.localPosition;
		// Needs at least two renderers in children; the first two materials are cached so
		// SetUnknowMat can replace them and ResetMat can restore them.
		renders = GetComponentsInChildren<Renderer> ();
		mats[0] = renders [0].material;
		mats[1] = renders [1].material;
	}

	public void ResetMat(){
		renders [0].material = mats [0];
		renders [1].material = mats [1];
	}


	public void SetToRotate(){
		transform.DORotateQuaternion (rotateRot, 0.4f);
	}

	public void BackToDefRot(){
		transform.DOLocalRotateQuaternion (inListRot, 0.4f);
	}
	public void BackToDef(){
		transform.DOLocalMove (inlistPos, 0.4f);
		BackToDefRot ();
	}

	public void SetUnknowMat(Material _Mat){
		for (int i = 0; i < 2; i++) {
			renders [i].material = _Mat;
		}
	}

	public void SetToRun(){
		transform.DOMove (GameManager.Instance.carPoint.position, 0.6f);
		transform.DORotateQuaternion (GameManager.Instance.carPoint.rotation, 0.6f).OnComplete (OnReadyToRun);  
	}

	private void OnReadyToRun(){
		GameManager.Instance.StartRun ();
		centerPos = transform.position;
		// leftPos is 1.4 units along +x from the start point and rightPos is 1.4 units along -x.
		leftPos = transform.position + Vector3.right * 1.4f;
		rightPos = transform.position - Vector3.right * 1.4f;
		isRunning = true;
	}

	public void StopRun(){
		isRunning = false;
		pos = 0;
	}

	public void TurnRight(){
		// pos runs from -1 to 1; each call moves one lane and is ignored at the edge, while isSwim
		// is set, or when not running.
		if(pos < 1 && !isSwim && isRunning){
			pos ++;
			switch (pos) {
			case -1:
				transform.DOMove (leftPos, 0.2f);
				break;
			case 0:
				transform.DOMove (centerPos, 0.2f);
				break;
			case 1:
				transform.DOMove (rightPos, 0.2f);
				break;
			}
		}
	}

	public void TurnLeft(){
		if(pos > -1 && !isSwim && isRunning){
			pos --;
			switch (pos) {
			case -1:
				transform.DOMove (leftPos, 0.2f);
				break;
			case 0:
				transform.DOMove (centerPos, 0.2f);
				break;
			case 1:
				transform.DOMove (rightPos, 0.2f);
				break;
			}
		}
	}

    private void Update() {
		if (isRunning) {
			// Spins at 100 degrees per second per unit of speed, which RoadMover sets each frame.
			remontoir.transform.Rotate (transform.up,Time.deltaTime * 100 * speed,Space.Self);
		}
    }
}
