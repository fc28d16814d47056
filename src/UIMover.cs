/*
 * Turns horizontal swipes and the arrow keys into lane changes through GameManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIMover : UIBehaviour,IDragHandler, IBeginDragHandler, IEndDragHandler
{
	private bool startDrag;
	private float dragVal;

	public void OnBeginDrag(PointerEventData eventData)
	{
		startDrag = true;
		dragVal = 0;
	}
	public void OnDrag(PointerEventData eventData)
	{
        if (startDrag)
        {
            dragVal += eventData.delta.x;
            // Horizontal movement adds up from the drag start; past 5 pixels either way one turn
            // fires and the rest of the drag is ignored, so deltas of 3 then 4 give one right
            // turn.
            if (dragVal > 5)
            {
                GameManager.Instance.TurnRight();
                startDrag = false;
            }
            if (dragVal < -5)
            {
                GameManager.Instance.TurnLeft();
                startDrag = false;
            }
        }
    }
	public void OnEndDrag(PointerEventData eventData)
	{
		startDrag = false;
	}

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            GameManager.Instance.TurnRight();
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            GameManager.Instance.TurnLeft();
        }
    }
}
