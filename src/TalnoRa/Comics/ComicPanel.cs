/*
 * Shows one comic panel. SetPanelData requests its asset bundle; when that arrives, the panel
 * takes its sprite and layout from the data and is shaded gray. Show moves the main camera from
 * where it is to the panel's default position and then through its animation points, while fading
 * the image from gray to white. Hide stops those coroutines and fades back to gray.
 * IsDoneAnimating stays false from the start of the camera sequence to its end, and the manager
 * uses it to gate advancing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalnoRa.Comics
{
    [ExecuteInEditMode]
    public class ComicPanel : MonoBehaviour
    {
        private static Color offColor = new Color(0.3f, 0.3f, 0.3f, 1);
        private static Color onColor = new Color(1, 1, 1, 1);

        private ComicPanelData data;
        public ComicPageData pageData;
        private RectTransform rectTransform;

        [SerializeField]
        private Image image;
        private bool isLoaded;

        public bool IsLoaded { get { return this.isLoaded; } }

        public Action OnLoadCallback;

        private bool isAnimating;

        Coroutine showRoutine;

        Coroutine cameraMoveRoutine;
        Coroutine cameraAnimator;


        private void Awake()
        {
            rectTransform = transform as RectTransform;

            isLoaded = false;
            // Black until the asset loads, then DidFinishLoading replaces it with the gray
            // offColor.
            image.color = Color.black;
        }

        public void SetPanelData(ComicPanelData data, System.Action OnLoad)
        {
            this.data = data;
            this.OnLoadCallback = OnLoad;

            Lanretor.AssetLoader.AssetLoader.Instance.LoadAssetBundle(data.location.assetBundleName, DidFinishLoading);

        }

        private void DidFinishLoading(string bundleName)
        {
            // The load callback fires before isLoaded and the sprite are set, and is cleared so it
            // fires once per panel.
            if (this.OnLoadCallback != null)
            {
                this.OnLoadCallback();
                this.OnLoadCallback = null;
            }

            isLoaded = true;
            Sprite sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(data.location.assetName, typeof(Sprite));

            image.sprite = sprite;
            image.SetNativeSize();
            image.color = offColor;
            // data.rotation holds Euler angles in degrees.
            rectTransform.rotation = Quaternion.Euler(data.rotation);
            rectTransform.localScale = data.scale;
            rectTransform.anchoredPosition = data.anchoredPosition;
        }


        public void Show(System.Action finishEvent = null)
        {
            //Animate the position of the camera
            List<Vector3> cameraMoveSequence = new List<Vector3>();
            // Starting from the camera's current position lets the first leg continue from
            // wherever the previous panel left it.
            cameraMoveSequence.Add(Camera.main.transform.position);
            cameraMoveSequence.Add(data.defaultPosition);
            cameraMoveSequence.AddRange(data.animation);
            cameraAnimator = StartCoroutine(AnimateCamera(cameraMoveSequence, finishEvent));

            //Animate the shading for the panel to erase the shade
            showRoutine = StartCoroutine(AnimateFadeIn(offColor, onColor));
        }

        public void Hide()
        {
            StopAnimation();
            showRoutine = StartCoroutine(AnimateFadeIn(onColor, offColor));
        }


        private IEnumerator AnimateCamera(List<Vector3> positions, System.Action finishEvent)
        {
            isAnimating = true;
            Vector3 prevPosition = positions[0];

            // Legs run one after another with a 0.1 s pause after each; the first leg bounces at
            // speed 0.8 and later legs run at 0.5. Example: two animation points give legs of
            // about 1.25, 2 and 2 seconds.
            for (int i = 1; i < positions.Count; i++)
            {
                Vector3 nextPosition = positions[i];
                float speed = 0.8f;
                float delay = 0.0f;
                if (i > 1)
                {
                    speed = 0.5f;
                }

                cameraMoveRoutine = StartCoroutine(AnimateMovement(prevPosition, nextPosition, delay, speed: speed, bounce: i == 1));
                prevPosition = nextPosition;

                // Yielding the nested coroutine waits for that leg to finish before starting the
                // next.
                yield return cameraMoveRoutine;
                yield return new WaitForSeconds(0.1f); 
            }
            isAnimating = false;

            if (finishEvent != null)
            {
                finishEvent();
            }
        }

        public bool IsDoneAnimating { get { return !isAnimating; } }

        private IEnumerator AnimateMovement(Vector3 start, Vector3 target, float delay = 0, float speed = 1, bool bounce = true)
        {
            yield return new WaitForSeconds(delay);

            float progress = 0;
            Camera.main.transform.position = start;

            float bounceHeight = 2;
            while (progress < 1)
            {
                progress += Time.deltaTime * speed;
                Vector3 newPosition = Vector3.Lerp(start, target, progress);

                // The camera pulls back along z by up to 2 units mid-leg, since sin(PI*progress)
                // peaks at progress 0.5 and is 0 at both ends.
                if (bounce)
                    newPosition.z -= Mathf.Sin(Mathf.PI * progress) * bounceHeight;

                Camera.main.transform.position = newPosition;
                yield return null;
            }

            // Progress can pass 1 on the last frame, so this snaps the camera exactly to target.
            Camera.main.transform.position = target;
            cameraMoveRoutine = null;
        }

        /// <summary>
        /// At the default speed of 1 the fade takes about one second.
        /// </summary>
        private IEnumerator AnimateFadeIn(Color startColor, Color endColor, float delay = 0, float speed = 1)
        {
            yield return new WaitForSeconds(delay);

            float progress = 0;

            while (progress < 1)
            {
                progress += Time.deltaTime * speed;
                image.color = Color.Lerp(startColor, endColor, progress);
                yield return null;
            }

            image.color = endColor;
            showRoutine = null;
        }

        /// <summary>
        /// Each leg runs as its own coroutine, so it is stopped by its own handle as well as the
        /// outer sequence.
        /// </summary>
        private void StopAnimation()
        {
            if (cameraAnimator != null)
                StopCoroutine(cameraAnimator);
            cameraAnimator = null;

            if (cameraMoveRoutine != null)
                StopCoroutine(cameraMoveRoutine);
            cameraMoveRoutine = null;

            if (showRoutine != null)
                StopCoroutine(showRoutine);
            showRoutine = null;
        }
    }
}
