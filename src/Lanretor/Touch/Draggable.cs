using UnityEngine;
using System.Collections.Generic;

namespace Lanretor.Touch
{
	/// <summary>
	/// 2D drag & drop for world objects with a collider. A press picks the object up, a drag moves it
	/// with the pointer, and a release drops it on the best drop area it overlaps or sends it back
	/// where it was. Drop areas queue themselves through their trigger colliders (AddToWaitList and
	/// RemoveFromWaitList); while dragging, the nearest queued area that would take the drop is
	/// selected (highlighted). Makers that spawn an item on their own press forward their mouse
	/// events here, so the mouse handlers are public.
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class Draggable : MonoBehaviour
	{
		//
		// Attributes

		public string category;
		public bool isDraggable = true;

		public IDraggable dragDelegate;
		public IDraggableDelegate draggableDelegate;

		/// <summary>
		/// The area this draggable was last dropped on; DropArea sets and clears it.
		/// </summary>
		public DropArea currentDropArea;

		private List<DropArea> waitList = new List<DropArea>();
		private DropArea selectedArea;

		private bool isDragging;
		private Vector3 startPosition;
		private Transform startParent;
		private float screenDepth;
		private Vector3 offset;

		//
		// Wait list (from the drop areas' triggers)

		public void AddToWaitList(DropArea area)
		{
			// An area on this object or below it (a cup's own drop area) is never a target.
			if (area == null || waitList.Contains(area) || IsOwnArea(area))
			{
				return;
			}
			waitList.Add(area);

			if (isDragging)
			{
				UpdateSelection();
			}
		}

		public void RemoveFromWaitList(DropArea area)
		{
			waitList.Remove(area);

			if (area == selectedArea)
			{
				SetSelected(null);
			}
			if (isDragging)
			{
				UpdateSelection();
			}
		}

		//
		// Mouse

		public void OnMouseDown()
		{
			if (!isDraggable || !TouchManager.AllowTouches || !TouchManager.AllowCategoryTouch(category))
			{
				return;
			}

			// One pointer: a new press ends any drag whose release never arrived.
			if (TouchManager.currentTouch != null && TouchManager.currentTouch != this)
			{
				TouchManager.currentTouch.CancelTouch();
			}

			TouchManager.currentTouch = this;
			isDragging = true;
			startPosition = transform.position;
			startParent = transform.parent;

			Camera camera = Camera.main;
			screenDepth = camera != null ? camera.WorldToScreenPoint(transform.position).z : 0f;
			offset = transform.position - PointerWorldPosition();

			if (dragDelegate != null)
			{
				dragDelegate.DidBeginDrag(this);
			}
			UpdateSelection();
		}

		public void OnMouseDrag()
		{
			if (!isDragging || !isDraggable)
			{
				return;
			}

			Vector3 position = PointerWorldPosition() + offset;
			position.z = transform.position.z;
			transform.position = position;

			UpdateSelection();
		}

		public void OnMouseUp()
		{
			if (!isDragging)
			{
				return;
			}

			UpdateSelection();
			DropArea target = selectedArea;
			EndGesture();

			if (target != null && isDraggable && DropOnArea(target))
			{
				if (dragDelegate != null)
				{
					dragDelegate.DidEndDrag(this, true);
				}
				if (draggableDelegate != null)
				{
					draggableDelegate.DidDrop(this);
				}
			}
			else
			{
				FailDrop();
			}
		}

		/// <summary>
		/// Aborts the drag in progress: the item goes back and its delegates hear of a failed drop.
		/// </summary>
		public void CancelTouch()
		{
			if (!isDragging)
			{
				if (TouchManager.currentTouch == this)
				{
					TouchManager.currentTouch = null;
				}
				return;
			}

			EndGesture();
			FailDrop();
		}

		/// <summary>
		/// The drop path without a gesture: moves this draggable from its current area onto the
		/// given one if that area takes it. Nothing changes when it is refused.
		/// </summary>
		public bool AttemptDropOnArea(DropArea area)
		{
			if (!isDraggable)
			{
				return false;
			}
			return DropOnArea(area);
		}

		void OnDisable()
		{
			// A disabled or destroyed item stops dragging without telling anyone.
			if (isDragging)
			{
				EndGesture();
			}
		}

		//
		// Internals

		private bool DropOnArea(DropArea area)
		{
			if (area == null || !area.ShouldAllowDrop(this))
			{
				return false;
			}

			// The old area lets go first, while the item is still where it left it; a switchable
			// area keeps currentDropArea pointing at itself, so the new area can send its occupant
			// there.
			DropArea previousArea = currentDropArea;
			if (previousArea != null)
			{
				previousArea.RemoveDraggable(this);
			}

			return area.AddDraggable(this);
		}

		private void FailDrop()
		{
			if (transform.parent != startParent)
			{
				transform.SetParent(startParent);
			}
			transform.position = startPosition;

			if (dragDelegate != null)
			{
				dragDelegate.DidEndDrag(this, false);
			}
			if (draggableDelegate != null)
			{
				draggableDelegate.DidFailDrop(this);
			}
		}

		private void EndGesture()
		{
			isDragging = false;
			SetSelected(null);
			if (TouchManager.currentTouch == this)
			{
				TouchManager.currentTouch = null;
			}
		}

		private Vector3 PointerWorldPosition()
		{
			Vector3 pointer = Input.mousePosition;
			Camera camera = Camera.main;
			if (camera == null)
			{
				return new Vector3(pointer.x, pointer.y, transform.position.z);
			}
			return camera.ScreenToWorldPoint(new Vector3(pointer.x, pointer.y, screenDepth));
		}

		/// <summary>
		/// Selects the nearest queued area that is active and would take this draggable.
		/// </summary>
		private void UpdateSelection()
		{
			DropArea best = null;
			float bestDistance = float.MaxValue;
			Vector2 here = new Vector2(transform.position.x, transform.position.y);

			for (int i = waitList.Count - 1; i >= 0; i--)
			{
				DropArea area = waitList[i];
				if (area == null)
				{
					waitList.RemoveAt(i);
					continue;
				}
				if (!area.enabled || !area.gameObject.activeInHierarchy || !area.ShouldAllowDrop(this))
				{
					continue;
				}

				Vector2 there = new Vector2(area.transform.position.x, area.transform.position.y);
				float distance = Vector2.Distance(here, there);
				if (distance < bestDistance)
				{
					bestDistance = distance;
					best = area;
				}
			}

			SetSelected(best);
		}

		private void SetSelected(DropArea area)
		{
			if (area == selectedArea)
			{
				return;
			}

			DropArea previous = selectedArea;
			selectedArea = area;

			if (previous != null)
			{
				previous.dropState = DropAreaHighlight.Normal;
				if (previous.dropDelegate != null)
				{
					previous.DeselectArea();
				}
			}
			if (area != null)
			{
				area.dropState = DropAreaHighlight.Selected;
				if (area.dropDelegate != null)
				{
					area.SelectArea();
				}
			}
		}

		private bool IsOwnArea(DropArea area)
		{
			for (Transform t = area.transform; t != null; t = t.parent)
			{
				if (t == transform)
				{
					return true;
				}
			}
			return false;
		}
	}
}
