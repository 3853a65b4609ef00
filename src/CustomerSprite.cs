using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using Lanretor;
using Lanretor.AssetLocation;

public class CustomerSprite : MonoBehaviour {
    // delegate, notifies when sprite sheet has finished loading
    public ICustomerSpriteLoad customerSpriteLoader;

    // sprite animation component
    private SkeletonAnimation skeletonAnim;

    // current z level for the sprite
    private int currentZLevel;

    // current customer key used to determine the asset used
    public CustomerKey customerKey;

    // reference back to the customer holding this sprite
    public Customer customer;

    // reference to the location in custom assets
    private AssetLocation prefabLocation;

    private int currentSatisfactionLevel = -1;

    private Coroutine routine;

    public void Recycle() {
        // take the sprite and return it to the pool
        customer.customerSpineRecycler.ReturnObject(skeletonAnim.gameObject);
    }

    public void LoadSpriteData(CustomerKey customerKey) {

        // set skeleton data

        // set the new object here
        this.customerKey = customerKey;

        // The pool is keyed by presetKey, so a key without a preset asks the pool for a null key.
        GameObject newSpine = customer.customerSpineRecycler.GetObject(customerKey.presetKey);
        newSpine.transform.SetParent(this.transform);
        newSpine.transform.localPosition = Vector3.zero;

        skeletonAnim = newSpine.GetComponent<SkeletonAnimation>();
        skeletonAnim.skeleton.SetSkin(customerKey.skinKey);
        skeletonAnim.skeleton.SetToSetupPose();

        // Reapplies the stored level, so a level set before loading takes effect now; the initial
        // -1 is skipped.
        SetSatisfactionLevel(currentSatisfactionLevel);

        // notify delegate, we're done loading
        customerSpriteLoader.DidFinishLoading(this);

    }

    public void SetZOrder(int startLevel) {
        currentZLevel = startLevel;

        // set the sorting order to the currentLevel 
        skeletonAnim.GetComponent<MeshRenderer>().sortingOrder = currentZLevel;
    }

    private int ConvertToIndices(int input) {
        // Maps level to an animation suffix from 1 to 5 in reverse: level 1 gives 5, level 5 gives
        // 1, and 0 or below gives 5.
        return Mathf.Clamp(6 - input, 1, 5);
    }

    public void SetSatisfactionLevel(int level) {
        // The level is stored even when the skeleton is not ready, so LoadSpriteData can apply it
        // later.
        currentSatisfactionLevel = level;

        if (level >= 0 && skeletonAnim && skeletonAnim.state != null) {
            currentSatisfactionLevel = level;
            int converted = ConvertToIndices(level);

            // Only one twitch loop may run, or twitches from an old mood would interrupt the new
            // idle.
            if (routine != null) {
                StopCoroutine(routine);
                routine = null;
            }

            // set idle animation
            skeletonAnim.state.SetAnimation(0, "idle" + converted, true);

            Spine.Animation twitch = skeletonAnim.skeleton.data.FindAnimation("twitch" + converted);
            // Twitching is optional for each skeleton; without a twitch animation for this mood,
            // only the idle loops.
            if (twitch != null) {
                routine = StartCoroutine(TwitchRoutine(converted));
            }

        }
    }

    public IEnumerator TwitchRoutine(int index) {
        Spine.Animation animation = skeletonAnim.skeleton.data.FindAnimation("twitch" + index);

        while (true) {
            float randomDuration = UnityEngine.Random.Range(3f, 5f);
            yield return new WaitForSeconds(randomDuration);

            // set animation
            skeletonAnim.state.SetAnimation(0, "twitch" + index, false);
            // The idle is queued with a delay equal to the twitch length, so it starts once the
            // twitch has played out.
            skeletonAnim.state.AddAnimation(0, "idle" + index, true, animation.duration);
        }
    }

    public void PlayOrder() {
        // With the level still at -1 this gives 5, the same as the lowest satisfaction.
        int converted = ConvertToIndices(currentSatisfactionLevel);

        Spine.Animation order = skeletonAnim.skeleton.data.FindAnimation("order");

        if (order != null) {
            skeletonAnim.state.SetAnimation(0, order, false);
            // The order animation plays and then the current mood's idle resumes after half a
            // second.
            skeletonAnim.state.AddAnimation(0, "idle" + converted, true, 0.5f);
        }
    }
}
