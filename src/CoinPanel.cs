using UnityEngine.UI;
using UnityEngine;
using System.Collections;

/// <summary>
/// Coin panel.
/// </summary>
public class CoinPanel : MonoBehaviour {

    /// <summary>
    /// The price text.
    /// </summary>
    [SerializeField]
    private Text priceText;

    /// <summary>
    /// The bouncer.
    /// </summary>
    [SerializeField]
    private JellyBouncer bouncer;

    /// <summary>
    /// The price routine.
    /// </summary>
    private Coroutine priceRoutine;

    /// <summary>
    /// The target coins.
    /// </summary>
    private float targetCoins;

    /// <summary>
    /// The lerped coins.
    /// </summary>
    private float lerpedCoins;

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    void OnEnable() {
        EventManager.Instance.AddListener<CoinChangeEvent>(DidEarnCoins);
    }

    /// <summary>
    /// This function is called when the behaviour becomes disabled () or inactive.
    /// </summary>
    void OnDisable() {
        if(EventManager.Instance != null){
            EventManager.Instance.RemoveListener<CoinChangeEvent>(DidEarnCoins);
        }
    }

    /// <summary>
    /// Raises the did earn coins event.
    /// </summary>
    /// <param name="coinEvent">Coin event.</param>
    private void DidEarnCoins(CoinChangeEvent coinEvent) {
        this.targetCoins = coinEvent.coins;

        // Spending updates the text at once with no animation; earning counts up.
        if(targetCoins < lerpedCoins) {
            if(priceRoutine != null) {
                StopCoroutine(priceRoutine);
            }
            priceRoutine = null;
            // Any count-up still running is dropped and the display jumps to the lower value.
            lerpedCoins = targetCoins;
            priceText.text = TalnoRa.Constants.Constants.FormattedCoins((int)lerpedCoins);
            
        }else if(targetCoins > lerpedCoins) {
            if(priceRoutine != null) {
                StopCoroutine(priceRoutine);
            }
            priceRoutine = null;

            float animationWait = 0.5f;
            // The count starts from the value shown now, so a second gain continues smoothly from
            // mid-animation.
            priceRoutine = StartCoroutine(PriceRoutineAnimation(lerpedCoins, animationWait));
            bouncer.Bounce();
        }
    }

    /// <summary>
    /// Prices the routine animation.
    /// </summary>
    /// <returns>The routine animation.</returns>
    /// <param name="startCoin">Start coin.</param>
    /// <param name="duration">Duration.</param>
    private IEnumerator PriceRoutineAnimation(float startCoin, float duration) {
        float runtime = 0f;
        while(runtime < duration) {
            runtime += Time.deltaTime;
            var progress = Mathf.Clamp(runtime / duration, 0f, 1f);
            // targetCoins is read every frame, so a newer target changes where the count ends.
            lerpedCoins = Mathf.Lerp(startCoin, targetCoins, progress);
            priceText.text = TalnoRa.Constants.Constants.FormattedCoins((int)lerpedCoins);
            yield return null;
        }
        // Snaps to the exact target after the last frame.
        lerpedCoins = targetCoins;
        priceText.text = TalnoRa.Constants.Constants.FormattedCoins((int)lerpedCoins);
        priceRoutine = null;
    }
}
