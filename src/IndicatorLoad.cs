/*
 * Shows a loading indicator and spins it with a coroutine until stopped; subclasses call
 * StartIndicator and StopIndicator, and restarting first stops any earlier spin so two never run
 * together.
 */
using UnityEngine;
using Bribedex;

public class IndicatorLoad: MonoBehaviour {

	[SerializeField]
	private RectTransform loadingIndicator;

	private Coroutine routine;

	protected void StartIndicator() {
		if (routine != null) {
			StopCoroutine (routine);
		}
		loadingIndicator.gameObject.SetActive (true);
		routine = StartCoroutine (Actions.RotateAroundAxis<RectTransform> (loadingIndicator, new Vector3 (0, 0, -1), 500, 9999999f));
	}

	protected void StopIndicator() {
		if (routine != null) {
			StopCoroutine (routine);
			routine = null;
		}

		loadingIndicator.gameObject.SetActive (false);
	}
}
