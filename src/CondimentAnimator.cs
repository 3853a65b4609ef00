using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Initializes and stores references and data concerning condiment objects.
public class CondimentAnimator : MonoBehaviour {

    /// <summary>
    /// Renderers are created as needed and reused; when fewer points are needed the spare ones are
    /// hidden, not removed.
    /// </summary>
    private List<SpriteRenderer> spriters;

    private CondimentFillData currentData;

    private int sortOrder;

    /// <summary>
    /// Indexes into fillData; 0 shows the points without bobbing.
    /// </summary>
    private int fillAmount;
    private List<Coroutine> coroutines;

    private Sprite sprite;

    private List<CondimentFillData> fillData;

    // Use this for initialization
    void Awake () {
        spriters = new List<SpriteRenderer>();
        coroutines = new List<Coroutine>();
	}

    // Just sets base sprite.
    public void SetSprite(Sprite sprite) {
        this.sprite = sprite;
        foreach (var spriter in spriters) {
            spriter.sprite = sprite;
        }
    }

    // Sets data key to be represented.
    public void SetCondimentFill(List<CondimentFillData> fillData) {
        this.fillData = fillData;

        // update state.
        SetFill(fillAmount);
    }

    // Method for updating
    public void SetFill(int fillAmount) {

        // The value is stored even when out of range, so a later SetCondimentFill can apply it.
        this.fillAmount = fillAmount;

        // make sure there are postions set
        if(fillData.Count > fillAmount && fillAmount >= 0) {
            
            // stop old coroutines
            foreach(var coroutine in coroutines) {
                // Stops the earlier bobbing so that two routines never move the same transform.
                StopCoroutine(coroutine);
            }

            // clear references
            coroutines.Clear();

            CondimentFillData fillData = this.fillData[fillAmount];
            var fillPoints = fillData.positions;

            // create or modify existing sprite renderers to display values.
            for (int i = 0; i < fillPoints.Count; i++) {

                SpriteRenderer spriteRenderer = null;

                if(i < spriters.Count) {
                    spriteRenderer = spriters[i];
                } else {
                    spriteRenderer = AddSprite(sortOrder, sprite, string.Format("addon{0}", i));
                    spriters.Add(spriteRenderer);
                }

                var point = fillPoints[i];

                spriteRenderer.enabled = true;
                spriteRenderer.transform.localPosition = point;
               
                if(fillAmount > 0) {
                    // Each item starts half a radian later in the cycle, so items bob out of step.
                    coroutines.Add(StartCoroutine(BobRoutine(spriteRenderer.transform, 0.01f, i * 0.5f)));
                }
            }

            // Spare renderers beyond the point count are hidden.
            for (int i = fillPoints.Count; i < spriters.Count; i++) {
                spriters[i].enabled = false;
            }
        }
    }

    public void SetSortOrder(int sortOrder) {
        this.sortOrder = sortOrder;
        foreach(var spriter in spriters) {
            spriter.sortingOrder = this.sortOrder;
        }
    }

    SpriteRenderer AddSprite(int sortOrder, Sprite sprite, string spriteName) {
        GameObject spriteObject = new GameObject(spriteName, typeof(SpriteRenderer));
        spriteObject.transform.SetParent(transform);
        spriteObject.transform.localPosition = new Vector3(0, 0, 0);
        SpriteRenderer spriteRenderer = spriteObject.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = sprite;
        spriteRenderer.sortingOrder = sortOrder;
        return spriteRenderer;
    }

    /// <summary>
    /// The base position is read once at start, so moving the object during bobbing gets
    /// overwritten.
    /// </summary>
    private IEnumerator BobRoutine(Transform objTransform, float bobAmount, float offset) {
        float currentTime = offset;
        var currentPosition = objTransform.localPosition;

        while (true) {

            // Moves up and down by 0.01 units; time runs three times as fast, so one cycle takes
            // about 2.1 seconds.
            var bobOffset = Mathf.Cos(currentTime) * bobAmount;
            objTransform.localPosition = new Vector3(currentPosition.x, currentPosition.y + bobOffset, currentPosition.z);

            currentTime += Time.deltaTime * 3;

            // Wraps the phase so the float does not grow without limit.
            if (currentTime > Mathf.PI * 2) {
                currentTime -= Mathf.PI * 2;
            }

            yield return null;
        }
    }
}
