/*
 * Moves a UI element through Unity's drag events and decides at the end whether it returns home or
 * moves to a new parent. OnBeginDrag saves the position and sets both parent fields to the current
 * parent. A UI DropArea may overwrite parentToReturnTo during the drop event, which the input
 * system sends before OnEndDrag. OnEndDrag compares the two parent fields to choose between
 * reparenting and snapping back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Lanretor.UI.Touch
{
	/// <summary>
	/// Restricted drag & drop
	/// Used for UI only; for regular 2D that allows both click and drag and has a larger intended range, use the other one..
	/// </summary>
	/// 
	public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		//
		// Attributes

		public Vector3 originalPosition;
		public Transform originalParent;
		public Transform parentToReturnTo;

		public CanvasGroup canvasGroup;

		public bool isDraggable = true;

		public DraggableDelegate dropDelegate;

		private CanvasScaler _scaler;
		
		void Awake()
		{
			_scaler = GetComponentInParent<CanvasScaler>();
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			// With raycasts off, the pointer's raycast hits the drop area beneath instead of this
			// object. This runs before the isDraggable check and is restored at the start of
			// OnEndDrag.
			GetComponent<CanvasGroup>().blocksRaycasts = false;
			
			if (!isDraggable)
			{
				return;
			}
			
			originalPosition = transform.position;
			parentToReturnTo = transform.parent;
			originalParent = transform.parent;
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (!isDraggable)
			{
				return;
			}

			Vector2 localPos;

			Debug.Log ("STUF: " + RectTransformUtility.ScreenPointToLocalPointInRectangle (transform as RectTransform, eventData.position, Camera.main, out localPos));

			Debug.Log ("STUFF: " + localPos);
		}
		
		public virtual void OnEndDrag(PointerEventData eventData)
		{
			GetComponent<CanvasGroup>().blocksRaycasts = true;
			
			if (!isDraggable)
			{
				return;
			}
			
			// The fields differ only if a drop area changed parentToReturnTo; otherwise the
			// element goes back to its saved position and parent.
			if (originalParent != parentToReturnTo)
			{
				transform.SetParent(parentToReturnTo); 
			}	
			else
			{
				transform.position = originalPosition;
				transform.SetParent(originalParent);
			}
		}
		
		/// <summary>
		/// Tells the delegate this draggable was removed from its current place.
		/// </summary>
		public void MovedDropArea()
		{
			if (dropDelegate != null)
			{
				dropDelegate.DraggableWasRemoved(this);
			}
		}

	}
}
