using System.Collections;
using UnityEngine;

namespace Lanretor.UI
{
	/// <summary>
	/// One screen on a FrameManager's stack. Show runs WillShow, the show animation and DidShow;
	/// Hide runs WillHide, the hide animation and DidHide. Each step is handed on to the
	/// manager's callback, and the frame gets DidFocus once it is shown on top of the stack.
	/// A hidden frame stays active (its listeners keep working) but its CanvasGroup is made
	/// invisible and non-interactive; a frame taken off the stack is destroyed once hidden.
	/// </summary>
	public class Frame : MonoBehaviour
	{
		/// <summary>
		/// The per-prefab id that the game compares, e.g. "MAPFRAME" or "GAMEFRAME".
		/// </summary>
		[SerializeField]
		protected string identifier;

		/// <summary>
		/// Tells apart variants built from the same prefab, e.g. "INAPPFRAMECOINS".
		/// </summary>
		public string subId;

		/// <summary>
		/// When false, this frame stays visible while another frame is pushed over it.
		/// </summary>
		public bool shouldHide = true;

		[SerializeField]
		protected CanvasGroup menuGroup;

		protected bool isShown;

		protected Coroutine animationRoutine;

		private Coroutine transitionRoutine;

		internal FrameManager manager;

		internal bool destroyOnHide;

		internal bool focused;

		public string Identifier {
			get {
				return identifier;
			}
		}

		public bool IsShown {
			get {
				return isShown;
			}
		}

		public bool Interactable {
			get {
				return Group().interactable;
			}
			set {
				Group().interactable = value;
			}
		}

		public void Show(bool animated = true)
		{
			if (isShown)
			{
				return;
			}
			isShown = true;
			StopTransition();

			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			ApplyShownState();

			if (!gameObject.activeInHierarchy)
			{
				// Without an active hierarchy no coroutine can run, so the steps run at once.
				WillShow();
				DidShow();
				FocusIfCurrent();
				return;
			}
			transitionRoutine = StartCoroutine(ShowFlow(animated));
		}

		public void Hide(bool animated = true)
		{
			if (!isShown)
			{
				if (destroyOnHide)
				{
					Destroy(gameObject);
				}
				return;
			}
			isShown = false;
			StopTransition();

			if (!animated || !gameObject.activeInHierarchy)
			{
				WillHide();
				ApplyHiddenState();
				DidHide();
				FinishHide();
				return;
			}
			transitionRoutine = StartCoroutine(HideFlow());
		}

		/// <summary>
		/// Runs WillShow, the show animation when asked, and DidShow one frame later at the
		/// earliest, so the frame's Start has run by then.
		/// </summary>
		protected virtual IEnumerator AnimateShow(bool shouldAnimate)
		{
			WillShow();

			if (shouldAnimate)
			{
				if (animationRoutine != null)
				{
					StopCoroutine(animationRoutine);
				}
				animationRoutine = StartCoroutine(ShowRoutine());
				yield return animationRoutine;
				animationRoutine = null;
			}
			yield return null;

			DidShow();
		}

		protected virtual IEnumerator AnimateHide()
		{
			WillHide();

			if (animationRoutine != null)
			{
				StopCoroutine(animationRoutine);
			}
			animationRoutine = StartCoroutine(HideRoutine());
			yield return animationRoutine;
			animationRoutine = null;

			ApplyHiddenState();
			DidHide();
		}

		/// <summary>
		/// The show animation; the plain frame has none.
		/// </summary>
		protected virtual IEnumerator ShowRoutine()
		{
			yield break;
		}

		/// <summary>
		/// The hide animation; the plain frame has none.
		/// </summary>
		protected virtual IEnumerator HideRoutine()
		{
			yield break;
		}

		/// <summary>
		/// The look of a fully shown frame, set before the show animation starts from its own
		/// first step.
		/// </summary>
		protected virtual void ApplyShownState()
		{
			CanvasGroup group = Group();
			group.alpha = 1f;
			group.blocksRaycasts = true;
		}

		protected virtual void ApplyHiddenState()
		{
			CanvasGroup group = Group();
			group.alpha = 0f;
			group.blocksRaycasts = false;
			group.interactable = false;
		}

		protected virtual void WillShow()
		{
			if (Callback() != null)
			{
				Callback().FrameWillShow(this);
			}
		}

		protected virtual void DidShow()
		{
			Interactable = true;
			if (Callback() != null)
			{
				Callback().FrameDidShow(this);
			}
		}

		protected virtual void WillHide()
		{
			Interactable = false;
			if (Callback() != null)
			{
				Callback().FrameWillHide(this);
			}
		}

		protected virtual void DidHide()
		{
			if (Callback() != null)
			{
				Callback().FrameDidHide(this);
			}
		}

		public virtual void DidFocus()
		{
			focused = true;
			if (Callback() != null)
			{
				Callback().FrameDidFocus(this);
			}
		}

		public virtual void DidUnfocus()
		{
			focused = false;
			if (Callback() != null)
			{
				Callback().FrameDidUnfocus(this);
			}
		}

		public virtual void DidPressBack()
		{
		}

		/// <summary>
		/// Steps AnimateShow itself, so stopping this one coroutine stops the whole show.
		/// </summary>
		private IEnumerator ShowFlow(bool animated)
		{
			IEnumerator inner = AnimateShow(animated);
			while (inner.MoveNext())
			{
				yield return inner.Current;
			}
			transitionRoutine = null;
			FocusIfCurrent();
		}

		private IEnumerator HideFlow()
		{
			IEnumerator inner = AnimateHide();
			while (inner.MoveNext())
			{
				yield return inner.Current;
			}
			transitionRoutine = null;
			FinishHide();
		}

		private void FinishHide()
		{
			if (destroyOnHide)
			{
				Destroy(gameObject);
			}
		}

		private void FocusIfCurrent()
		{
			if (manager != null && isShown && manager.CurrentFrame == this)
			{
				DidFocus();
			}
		}

		private void StopTransition()
		{
			if (transitionRoutine != null)
			{
				StopCoroutine(transitionRoutine);
				transitionRoutine = null;
			}
			if (animationRoutine != null)
			{
				StopCoroutine(animationRoutine);
				animationRoutine = null;
			}
		}

		private IFrameDelegate Callback()
		{
			if (manager == null)
			{
				return null;
			}
			return manager.callback;
		}

		protected CanvasGroup Group()
		{
			if (menuGroup == null)
			{
				menuGroup = GetComponent<CanvasGroup>();
				if (menuGroup == null)
				{
					menuGroup = gameObject.AddComponent<CanvasGroup>();
				}
			}
			return menuGroup;
		}
	}
}
