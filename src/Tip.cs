using UnityEngine;
using Lanretor.Touch;

/// <summary>
/// The coins a paying customer leaves on the counter. Tapping them, or CreateTip() when the shop
/// closes, collects them: a CoinParticle flies to the coin panel and credits the bill and the tip
/// to GameManager when it lands, then the customer is told (AcceptedTip) so its place is freed.
/// </summary>
public class Tip : MonoBehaviour, ICoinParticleDelegate {

    public ITipDelegate controller;

    [SerializeField]
    private CoinParticle coinParticlePrefab;

    /// <summary>
    /// Seconds the coin takes to reach the coin panel.
    /// </summary>
    [SerializeField]
    private float flightTime = 0.6f;

    /// <summary>
    /// The coin pile, shown by satisfaction: entry 0 for the least satisfied customer.
    /// </summary>
    [SerializeField]
    private SpriteRenderer pileRenderer;
    [SerializeField]
    private Sprite[] satisfactionSprites;

    private float bill;
    private float tip;
    private int satisfaction;

    private bool collected = false;

    /// <summary>
    /// bill is what the customer paid for the orders, tip what it adds; both are credited when the
    /// tip is collected. satisfaction picks the pile's sprite.
    /// </summary>
    public void SetValue(float bill, float tip, int satisfaction) {
        this.bill = bill;
        this.tip = tip;
        this.satisfaction = satisfaction;

        if (pileRenderer != null && satisfactionSprites != null && satisfactionSprites.Length > 0) {
            pileRenderer.sprite = satisfactionSprites[Mathf.Clamp(satisfaction, 0, satisfactionSprites.Length - 1)];
        }
    }

    /// <summary>
    /// A tap collects the tip while touches are on.
    /// </summary>
    void OnMouseUpAsButton() {
        if (TouchManager.AllowTouches) {
            CreateTip();
        }
    }

    /// <summary>
    /// Collects the tip once; later calls (the end-of-day sweep runs after every departure) do
    /// nothing.
    /// </summary>
    public void CreateTip() {
        if (collected) {
            return;
        }
        collected = true;

        // The pile disappears at once; further taps do nothing.
        if (pileRenderer != null) {
            pileRenderer.enabled = false;
        }

        if (coinParticlePrefab == null) {
            // Without a coin to fly, the money is credited at once.
            Bribedex.Singleton<GameManager>.Instance.Earn(bill, tip);
            ParticleGone();
            return;
        }

        CoinParticle coin = Instantiate(coinParticlePrefab, transform.position, Quaternion.identity);
        coin.controller = this;
        coin.SetValues(bill, tip);
        coin.AnimateTo(transform.position, CoinTargetPosition(), flightTime);
    }

    /// <summary>
    /// The coin lands on the day's coin panel; without one it rises out of view.
    /// </summary>
    private Vector3 CoinTargetPosition() {
        CoinPanel panel = FindObjectOfType(typeof(CoinPanel)) as CoinPanel;
        if (panel != null) {
            return panel.transform.position;
        }
        return transform.position + new Vector3(0f, 5f, 0f);
    }

    /// <summary>
    /// The coin has landed and the money is credited: the customer's place is freed and the tip is
    /// removed.
    /// </summary>
    public void ParticleGone() {
        if (controller != null) {
            controller.AcceptedTip();
            controller = null;
        }
        Destroy(gameObject);
    }
}
