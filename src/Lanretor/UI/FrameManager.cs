using System.Collections.Generic;
using UnityEngine;

namespace Lanretor.UI
{
	/// <summary>
	/// Keeps the navigation stack of Frames. A frame pushed with Show hides the current one (unless
	/// its shouldHide is off) and takes the focus; ShowOnTop leaves the current one visible. A
	/// frame taken off the stack is hidden and then destroyed, and the frame it reveals is shown
	/// again if hidden and gets the focus. Frames are kept under the container, so they live as
	/// long as the manager does.
	/// </summary>
	public class FrameManager : MonoBehaviour
	{
		/// <summary>
		/// Told of every show, hide and focus change of the frames on this stack.
		/// </summary>
		public IFrameDelegate callback;

		/// <summary>
		/// Parent of the pushed frames; the manager itself when not set.
		/// </summary>
		[SerializeField]
		protected Transform container;

		private List<Frame> frames = new List<Frame>();

		public Frame CurrentFrame {
			get {
				Prune();
				if (frames.Count == 0)
				{
					return null;
				}
				return frames[frames.Count - 1];
			}
		}

		public int FrameCount()
		{
			Prune();
			return frames.Count;
		}

		/// <summary>
		/// Index 0 is the current frame, 1 the one under it; null past the bottom.
		/// </summary>
		public Frame FrameFromTop(int index)
		{
			Prune();
			int position = frames.Count - 1 - index;
			if (index < 0 || position < 0)
			{
				return null;
			}
			return frames[position];
		}

		public void Show(Frame frame, bool animated)
		{
			Push(frame, animated, true);
		}

		public void ShowOnTop(Frame frame, bool animated)
		{
			Push(frame, animated, false);
		}

		public void HideCurrent(bool animated = true)
		{
			Prune();
			if (frames.Count == 0)
			{
				return;
			}
			Pop(animated);
			Reveal(animated);
		}

		/// <summary>
		/// Pops frames until the one with the identifier is on top; with no such frame on the
		/// stack nothing changes.
		/// </summary>
		public void PopToIdentifier(string identifier, bool animated = true)
		{
			Prune();
			int index = frames.FindLastIndex(f => f.Identifier == identifier);
			if (index < 0)
			{
				Debug.LogWarning("PopToIdentifier: no frame " + identifier + " on the stack");
				return;
			}
			if (index == frames.Count - 1)
			{
				return;
			}
			while (frames.Count - 1 > index)
			{
				Pop(animated);
			}
			Reveal(animated);
		}

		public void HideAll(bool animated = true, bool shouldHideBlur = true)
		{
			Prune();
			while (frames.Count > 0)
			{
				Pop(animated);
			}

			if (shouldHideBlur)
			{
				GameObject blur = GameObject.FindGameObjectWithTag("BlurBackground");
				if (blur != null && blur.GetComponent<BlurShaderPanel>() != null)
				{
					blur.GetComponent<BlurShaderPanel>().HideBlur(animated);
				}
			}
		}

		private void Push(Frame frame, bool animated, bool hideCurrent)
		{
			if (frame == null)
			{
				return;
			}
			Frame current = CurrentFrame;
			if (current != null)
			{
				// A frame covered while it was still showing had the top first: it takes its focus
				// before it gives it up, so each unfocus follows a focus (the top bar shows its
				// balances under the map).
				if (!current.focused)
				{
					current.DidFocus();
				}
				current.DidUnfocus();
				if (hideCurrent && current.shouldHide)
				{
					current.Hide(animated);
				}
			}

			frame.manager = this;
			frame.destroyOnHide = false;
			frame.transform.SetParent(container != null ? container : transform, false);
			frame.transform.SetAsLastSibling();
			frames.Add(frame);
			frame.Show(animated);
		}

		private void Pop(bool animated)
		{
			Frame frame = frames[frames.Count - 1];
			frames.RemoveAt(frames.Count - 1);
			frame.destroyOnHide = true;
			frame.Hide(animated);
		}

		/// <summary>
		/// The new top is shown again when it was hidden (it takes the focus once shown), or
		/// takes the focus at once.
		/// </summary>
		private void Reveal(bool animated)
		{
			Frame top = CurrentFrame;
			if (top == null)
			{
				return;
			}
			if (top.IsShown)
			{
				top.DidFocus();
			}
			else
			{
				top.Show(animated);
			}
		}

		/// <summary>
		/// Drops frames destroyed from outside.
		/// </summary>
		private void Prune()
		{
			frames.RemoveAll(f => f == null);
		}
	}
}
