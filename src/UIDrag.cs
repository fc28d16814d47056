/*
 * Spins the target about the world up axis by the drag's horizontal movement, with the sign
 * flipped, while isRotate is on and a target is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class UIDrag : UIBehaviour,IDragHandler, IBeginDragHandler, IEndDragHandler
{
	public bool isRotate{ get; set; }
	[HideInInspector]
	public Transform target;
	public float speed = 1f;

	public void OnBeginDrag(PointerEventData eventData){
	}
	public void OnDrag(PointerEventData eventData){

		if (isRotate && target != null) {
			target.Rotate (Vector3.up, -eventData.delta.x);
		}
	}
	public void OnEndDrag(PointerEventData eventData){
	}
}
