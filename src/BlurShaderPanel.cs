using UnityEngine;
using System.Collections;

/// <summary>
/// Blur shader panel.
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class BlurShaderPanel : MonoBehaviour {

    /// <summary>
    /// The image.
    /// </summary>
    public UnityEngine.UI.Image image;
    
    /// <summary>
    /// The material.
    /// </summary>
    public Material material;

    /// <summary>
    /// The off color.
    /// </summary>
    [SerializeField]
    private Color offColor = Color.white;

    /// <summary>
    /// The dark color.
    /// </summary>
    [SerializeField]
    private Color darkColor = Color.black;
    
    /// <summary>
    /// The darker color.
    /// </summary>
    [SerializeField]
    private Color darkerColor = Color.black;
    
    /// <summary>
    /// The current color.
    /// </summary>
    private Color currentColor;

    /// <summary>
    /// The off blur.
    /// </summary>
    [SerializeField]
    private float offBlur;

    /// <summary>
    /// The dark blur.
    /// </summary>
    [SerializeField]
    private float darkBlur = 0.6f;

    /// <summary>
    /// The darker blur.
    /// </summary>
    [SerializeField]
    private float darkerBlur = 0.8f;

    /// <summary>
    /// The current blur.
    /// </summary>
    private float currentBlur;

    /// <summary>
    /// The routine.
    /// </summary>
    private Coroutine routine;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() {
        image = this.GetComponent<UnityEngine.UI.Image>();
        // A copy of the material is made so this panel's blur does not change other users of the
        // shared asset.
        image.material = Instantiate(material);
        image.enabled = false;
    }

    /// <summary>
    /// Shows the dark blur.
    /// </summary>
    [ContextMenu("Show Dark")]
    public void ShowBlur(bool animated = true) {
        // Any running fade is stopped so two fades never fight over the color and blur.
        if(routine != null){
            StopCoroutine(routine);
        }

        image.enabled = true;
        if(animated) {
            routine = StartCoroutine(AnimateProgress(image.color, darkColor, currentBlur, darkBlur, 5f, null));
        }else{
            // With progress 1 this jumps straight to the target values.
            SetProgress(image.color, darkColor, 1f);
            SetBlur(currentBlur, darkBlur, 1f);
        }
    }

    /// <summary>
    /// Shows the darker blur.
    /// </summary>
    [ContextMenu("Show Darker")]
    public void ShowDarkerBlur(bool animated = true) {
        if(routine != null){
            StopCoroutine(routine);
        }

        image.enabled = true;
        if(animated) {
            routine = StartCoroutine(AnimateProgress(image.color, darkerColor, currentBlur, darkerBlur, 5f, null));
        }else{
            SetProgress(image.color, darkerColor, 1f);
            SetBlur(currentBlur, darkerBlur, 1f);
        }
    }

    /// <summary>
    /// Hides the blur.
    /// </summary>
    [ContextMenu("Hide Blur")]
    public void HideBlur(bool animated = true) {
        if(routine != null){
            StopCoroutine(routine);
        }

        if(animated) {
            routine = StartCoroutine(AnimateProgress(image.color, offColor, currentBlur, offBlur, 5f,
             () => image.enabled = false));
        }else{
            SetProgress(image.color, offColor, 1f);
            SetBlur(currentBlur, offBlur, 1f);
            image.enabled = false;
        }
    }

    /// <summary>
    /// Animates the progress.
    /// </summary>
    /// <param name="start">Start.</param>
    /// <param name="end">End.</param>
    /// <param name="startValue">Start value.</param>
    /// <param name="endValue">End value.</param>
    /// <param name="rate">Rate.</param>
    private IEnumerator AnimateProgress(Color start, Color end, float startValue, float endValue, float rate, System.Action callback) {

        float progress = 0f;

        // Eased progress never reaches 1, so the loop stops within 0.1 and then snaps to the end
        // values.
        while(Mathf.Abs(progress - 1f) > 0.1f) {
            this.SetProgress(start, end, progress);
            this.SetBlur(startValue, endValue, progress);
            progress = Mathf.Lerp(progress, 1f, rate * Time.deltaTime);
            yield return null;
        }

        this.SetProgress(start, end, 1f);
        this.SetBlur(startValue, endValue, 1f);

        // Runs only when the fade completes; a fade stopped early never calls it.
        BitStrap.Callback.Trigger(callback);
        yield break;
    }

    /// <summary>
    /// Sets the progress.
    /// </summary>
    /// <param name="startColor">Start color.</param>
    /// <param name="endColor">End color.</param>
    /// <param name="endProgress">End progress.</param>
    private void SetProgress(Color startColor, Color endColor, float endProgress) {
        image.color = Color.Lerp(startColor, endColor, endProgress);
    }

    /// <summary>
    /// Sets the blur.
    /// </summary>
    /// <param name="startBlur">Start blur.</param>
    /// <param name="endBlur">End blur.</param>
    /// <param name="endProgress">End progress.</param>
    private void SetBlur(float startBlur, float endBlur, float endProgress) {
        // Stored so the next fade starts from the blur shown at this moment.
        this.currentBlur = Mathf.Lerp(startBlur, endBlur, endProgress);
        image.material.SetFloat("_BlurAmount", currentBlur);
    }
}
