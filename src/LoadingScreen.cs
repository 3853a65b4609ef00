/*
 * Loads a loading-screen prefab at start, picking the Spine or sprite resource path by a system
 * setting, then parents it here and takes its Animator. Show drives the background material's
 * _Progress from 0 to 1 over about a second and then calls back. Hide ramps _Progress back to 0
 * while triggering the animator, and calls back after 0.8 seconds. Both share one coroutine
 * handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LoadingScreen : MonoBehaviour {
	private Coroutine routine;

	public MeshRenderer mainBackground;
	public Animator staticAnimator;

	public string spriteLocation;
	public string spineLocation;

	#region GAME_LOOP
	void Start(){
		if (SystemSettings.UseSpineForLoading) {
			GameObject loadResourcesGameObject = LoadResourcesGameObject (spineLocation);
			GameObject loadScreen = GameObject.Instantiate (loadResourcesGameObject);
			loadScreen.transform.SetParent(this.transform);
			loadScreen.transform.localPosition = new Vector3(0,0,1);
			staticAnimator = loadScreen.GetComponent<Animator> ();
		} else {
			GameObject loadResourcesGameObject = LoadResourcesGameObject (spriteLocation);
			GameObject loadScreen = GameObject.Instantiate (loadResourcesGameObject);
			loadScreen.transform.SetParent(this.transform);
			loadScreen.transform.localPosition = new Vector3(0,0,1);
			staticAnimator = loadScreen.GetComponent<Animator> ();
		}
	}
	#endregion

	#region RESOURCES LOCATION
	private GameObject LoadResourcesGameObject(string file) {
		return Resources.Load<GameObject>(file);
	}
	#endregion

	#region SHOW SCREEN

	public virtual void Show(Action callback){
		// The handle is not cleared when ShowScreen ends, so further Show calls are ignored until
		// HideScreenAnimation clears it.
		if (this.routine == null) {
			this.routine = StartCoroutine (ShowScreen (callback));
		}
	}

	private IEnumerator ShowScreen(Action callback){
		if (staticAnimator != null) {
			staticAnimator.SetTrigger ("Show");
		}

		float progress = 0;
		while (progress < 1) {
			// Advancing by frame time makes the ramp last about one second; the clamp keeps the
			// last step from passing 1, e.g. 0.98 + 0.05 becomes 1.
			progress += Time.deltaTime * 1f;
			progress = Mathf.Clamp (progress, 0, 1);
			this.SetProgress (progress);
			yield return null;
		}
			
		this.SetProgress(1);
		yield return null;

		callback ();
	}

	private void SetProgress(float progress){
		mainBackground.material.SetFloat ("_Progress",progress); 
	}

	#endregion

	#region HIDE SCREEN

	public virtual void Hide(Action callback){
		if (this.routine != null) {
			StopCoroutine (this.routine);
		}
			
		this.routine = StartCoroutine (this.HideScreenAnimation (callback));
	}

	private IEnumerator HideScreenAnimation(Action callback){
		// HideBackground runs as its own coroutine, so its one-second fade overlaps the 0.2 s and
		// 0.6 s waits below.
		StartCoroutine (HideBackground ());

		yield return new WaitForSeconds (0.2f);
		if (staticAnimator != null) {
			staticAnimator.SetTrigger ("Hide");
		}

		yield return new WaitForSeconds (0.6f);
		this.routine = null;


		callback ();
	}

	private IEnumerator HideBackground(){
		float progress = 0;
		while (progress < 1) {
			progress += Time.deltaTime * 1f;
			progress = Mathf.Clamp (progress, 0, 1);
			this.SetProgress (1-progress);
			yield return null;
		}

		this.SetProgress (0);
	}
	#endregion
}
