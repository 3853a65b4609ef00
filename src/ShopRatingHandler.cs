/*
 * Keeps a list of ShopRatingRow instances under this transform, sized to the requested count.
 * Values and thumbnails are forwarded to rows by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopRatingHandler : MonoBehaviour
{
    private int _count;

    private List<ShopRatingRow> panels;

    [SerializeField]
    private GameObject shopRatingPrefab;

    void Awake()
    {
        panels = new List<ShopRatingRow>();
    }
    
    /// <summary>
    /// Grows by instantiating the prefab, which must carry a ShopRatingRow, and shrinks by
    /// destroying rows from the end, so surviving rows keep their index and content. Awake must
    /// have created the list first.
    /// </summary>
    public void SetRatingCount(int count)
    {
        if (panels.Count < count)
        {
            while (panels.Count < count)
            {
                GameObject obj = Instantiate(shopRatingPrefab);
                ShopRatingRow panel = obj.GetComponent<ShopRatingRow>();
                panels.Add(panel);
                panel.transform.SetParent(this.transform);
                // SetParent keeps the world transform by default, which can leave an odd local
                // scale under a scaled canvas; resetting it makes every row match.
                panel.transform.localScale = Vector3.one;
            }
        }
        else if (panels.Count > count)
        {
            while (panels.Count > count)
            {
                ShopRatingRow panel = panels[panels.Count - 1];
                panels.Remove(panel);
                Destroy(panel.gameObject);
            }
        }
    }

    /// <summary>
    /// index must be below the last count given to SetRatingCount, or the list indexer throws.
    /// </summary>
    public void SetValueForIndex(float value, int index, int category)
    {
        ShopRatingRow row = panels[index];
        row.SetRating(value, category);
    }

    public void SetSpriteForIndex(Sprite sprite, int index)
    {
        ShopRatingRow row = panels[index];
        row.SetThumbSprite(sprite);
    }

	// Use this for initialization
	void Start() {
	
	}
	
	// Update is called once per frame
	void Update() {
	
	}
}
