/*
 * Turns mouse-button and touch input into one set of per-phase callbacks that subclasses override.
 * UpdateInput picks the source by platform. In the editor, touches win over the named button; on
 * Android and iOS only touches count; elsewhere only the button is read. Every reading goes
 * through HandleInput, which maps its TouchPhase to one virtual hook. PollInput repeats
 * UpdateInput once per frame as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Bribedex
{
	public class BaseBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Mouse position at the last button Began or Moved event, so each Moved delta is the
		/// motion since the previous reported event.
		/// </summary>
		protected Vector3 previousMousePosition;

		/// <summary>
		/// Transform.Find matches a direct child by name, so the first same-named child is reused.
		/// Otherwise a new empty GameObject is parented here, and setting its parent keeps its
		/// world position.
		/// </summary>
		public GameObject CreateChildIfNotExists(string name)
		{
			Transform child = this.transform.Find(name);
			if (child == null)
			{
				return new GameObject(name) { transform = { parent = this.transform } };
			}
			else
			{
				return child.gameObject;
			}
		}

		/// <summary>
		/// Never ends on its own: yield null resumes once per frame, so it runs until the coroutine
		/// is stopped or its owner is disabled or destroyed.
		/// </summary>
		public IEnumerator PollInput(string input)
		{
			while(true)
			{
				UpdateInput(input);
				yield return null;
			}
		}

		public void UpdateInput(string input)
		{
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			{
				// Any active touch skips the button checks for that frame.
				if (Input.touchCount > 0)
				{
					Touch[] touches = Input.touches;

					foreach (Touch touch in touches)
					{
						// Touches pass the literal name "Touch" rather than the requested input,
						// and keep their own finger id, phase and delta.
						HandleInput("Touch", touch.fingerId, touch.phase, touch.position, touch.deltaPosition, touch.deltaTime);
					}
				}
				else if (Input.GetButtonDown(input))
				{
					// GetButton is also true in the press frame, so testing down first yields
					// Began alone. The mouse uses id -1 and a zero delta.
					previousMousePosition = Input.mousePosition;
					HandleInput(input, -1, TouchPhase.Began, Input.mousePosition, Vector3.zero, Time.deltaTime);
				}
				else if (Input.GetButton(input))
				{
					if (Input.GetAxisRaw("Mouse X") != 0 || Input.GetAxisRaw("Mouse Y") != 0)
					{
						// Example: pressed at (100,50), next frame at (110,50), gives Moved with
						// delta (10,0,0), and the stored position becomes (110,50).
						HandleInput(input, -1, TouchPhase.Moved, Input.mousePosition, Input.mousePosition - previousMousePosition, Time.deltaTime);
						previousMousePosition = Input.mousePosition;
					}
					else
					{
						// Held, but the raw mouse axes report no motion this frame.
						HandleInput(input, -1, TouchPhase.Stationary, Input.mousePosition, Vector3.zero, Time.deltaTime);						
					}
				}
				else if (Input.GetButtonUp(input))
				{
					// Reached on release, because GetButton is already false in that frame.
					HandleInput(input, -1, TouchPhase.Ended, Input.mousePosition, Vector3.zero, Time.deltaTime);
				}
			}
			else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// On devices the named input is not read at all.
				if (Input.touchCount > 0)
				{
					Touch[] touches = Input.touches;

					foreach (Touch touch in touches)
					{
						HandleInput("Touch", touch.fingerId, touch.phase, touch.position, touch.deltaPosition, touch.deltaTime);
					}
				}
			}
			else if (Input.GetButtonDown(input))
			{
				// Any other platform gets the editor's button handling without the touch check.
				previousMousePosition = Input.mousePosition;
				HandleInput(input, -1, TouchPhase.Began, Input.mousePosition, Vector3.zero, Time.deltaTime);
			}
			else if (Input.GetButton(input))
			{
				if (Input.GetAxisRaw("Mouse X") != 0 || Input.GetAxisRaw("Mouse Y") != 0)
				{
					HandleInput(input, -1, TouchPhase.Moved, Input.mousePosition, Input.mousePosition - previousMousePosition, Time.deltaTime);
					previousMousePosition = Input.mousePosition;
				}
				else
				{
					HandleInput(input, -1, TouchPhase.Stationary, Input.mousePosition, Vector3.zero, Time.deltaTime);
				}
			}
			else if (Input.GetButtonUp(input))
			{
				HandleInput(input, -1, TouchPhase.Ended, Input.mousePosition, Vector3.zero, Time.deltaTime);
			}
		}

		/// <summary>
		/// The hooks run synchronously inside UpdateInput. Canceled comes only from touches, and
		/// its hook gets no input name.
		/// </summary>
		void HandleInput(string input, int touchID, TouchPhase phase, Vector3 position, Vector3 deltaPosition, float deltaTime)
		{
			switch (phase)
			{
				case TouchPhase.Began:
					InputBegan(input, touchID, position);
					break;
	
				case TouchPhase.Moved:
					InputMoved(input, touchID, position, deltaPosition);
					break;
	
				case TouchPhase.Ended:
					InputEnded(input, touchID, position, deltaTime);
					break;
	
	            case TouchPhase.Canceled:
	                InputCanceled(touchID, position, deltaTime);
	                break;
	
	            case TouchPhase.Stationary:
					InputStationary(input, touchID, position, deltaTime);
	                break;
			}
		}

		/// <summary>
		/// Default hooks do nothing, so a subclass overrides only the phases it needs.
		/// </summary>
		protected virtual void InputBegan(string input, int touchID, Vector3 position)
		{
		}
		
		protected virtual void InputMoved(string input, int touchID, Vector3 position, Vector3 deltaPosition)
		{
		}
		
		protected virtual void InputEnded(string input, int touchID, Vector3 position, float deltaTime)
		{
		}
		
	    protected virtual void InputCanceled(int touchID, Vector3 position, float deltaTime)
		{
		}

		protected virtual void InputStationary(string input, int touchID, Vector3 position, float deltaTime)
		{
		}

        /// <summary>
        /// Builds a Task from this behaviour, the coroutine and true. The object is not kept, so
        /// the caller gets no handle to it.
        /// </summary>
        public void ScheduleTask(IEnumerator coroutine)
        {
            new Task(this, coroutine, true);
        }
    }
}
