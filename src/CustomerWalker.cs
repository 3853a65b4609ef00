using UnityEngine;
using System.Collections;

/// <summary>
/// Handles movement from one point to another, over a period of time.
/// Used for animation purposes. 
/// </summary>
public class CustomerWalker : MonoBehaviour {
    private CustomerWalkState state;

    // delegate
    public ICustomerWalk responder;

    private Vector3 _startPos;
    private Vector3 _targetPos;
    private Vector3 _endPos;

    public float walkSpeed = 5f;

    // variables for walking
    private float _curr;
    private float _mult;

    public float bounceWidth = 1f;

    [SerializeField]
    private AudioSource footsteps;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void SetData(Vector3 startPosition, Vector3 targetPosition, Vector3 endPosition) {
        _startPos = startPosition;
        _targetPos = targetPosition;
        _endPos = endPosition;
    }

    /// <summary>
    /// Starts to walk in.
    /// </summary>
    public void WalkIn() {
        _curr = 0f;
        StartCoroutine(WalkTo(_startPos, _targetPos, CustomerWalkState.Wait));
    }

    /// <summary>
    /// Starts the walk out.
    /// </summary>
    public void WalkOut() {
        _curr = 0f;
        StartCoroutine(WalkTo(_targetPos, _endPos, CustomerWalkState.Exit));
    }

    /// <summary>
    /// Moves this GameObject to the specified target position asynchronously
    /// </summary>
    /// <param name="from">From.</param>
    /// <param name="to">Target position.</param>
    /// <param name="state">State after arriving.</param>
    private IEnumerator WalkTo(Vector3 from, Vector3 to, CustomerWalkState state) {
        if (responder != null) {
            responder.WillBeginWalking(state);
        }

        float walkDistance = Vector3.Distance(from, to);
        // Time to cover the distance at walkSpeed; 10 units at speed 5 takes 2 seconds. A zero
        // distance or speed leaves the walk loop skipped.
        float duration = walkDistance / walkSpeed;

        _mult = 1 / duration;

        // some variables to help calculate the bouncing up and down curve
        int bounceCount = Mathf.Max(Mathf.RoundToInt(walkDistance / bounceWidth), 1);
        float bounceMax = 1 / (float)bounceCount;
        // bounceMult equals bounceCount, so each bounce slice of progress maps to half a sine
        // period, one hop.
        float bounceMult = 1 / bounceMax;
        float bounceProgress = 0f;

        // determines the spacing between each footstep. works as a 'counter'
        float footSpacing = 0.3f;
        float footstepTimer = footSpacing;

        while (_curr < duration) {
            // get delta time for the lerp
            float progress = _curr * _mult;
            Vector3 targetPosition = Vector3.Lerp(from, to, progress);

            _curr += Time.deltaTime;

            bounceProgress = progress;

            // Reduces progress to its place inside the current bounce slice.
            while (bounceProgress > bounceMax) {
                bounceProgress -= bounceMax;
            }
            float offset = 0.1f * Mathf.Sin(Mathf.PI * bounceProgress * bounceMult);
            if (offset < 0) {
                offset *= -1;
            }
            
            // move vertically with our sinusoidal offset
            targetPosition.y += offset;

            transform.position = targetPosition;

            footstepTimer -= Time.deltaTime;
            if (footstepTimer < 0) {
                AudioManager.PlaySFX(footsteps);
                // Adding instead of resetting carries over the overshoot, keeping footsteps evenly
                // spaced at any frame rate.
                footstepTimer += footSpacing;
            }

            yield return null;
        }
        yield return null;

        // Snaps to the exact target, since the loop stops with progress just under 1.
        transform.position = to;

        this.state = state;

        if (responder != null) {
            responder.DidFinishWalking(this.state);
        }
    }
}
