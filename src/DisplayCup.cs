/*
 * Builds a UI thumbnail of an ordered drink by stacking Image children under spriteParent by
 * level. Runes go at 2, then the back, the fill layers, the fill top and the dividers, the front
 * at 20, and add-ons from 21 up. SetCupOrderData first creates the layer images from the cup
 * detail's thumbnail data, then colours the fill layers and adds add-on and rune images. AddSprite
 * keeps spriteOrder sorted by level and uses its position as the sibling index, so lower levels
 * draw behind higher ones.
 */
using System.Collections.Generic;
using UnityEngine;
using Lanretor.AssetLoader;
using UnityEngine.UI;

public class DisplayCup : MonoBehaviour
{
    /// <summary>
    /// Pairs a created image object with its level, so AddSprite can work out where the next image
    /// goes.
    /// </summary>
    [System.Serializable]
    public class DisplayCupSorter
    {
        public GameObject obj;
        public int order;

        public DisplayCupSorter(GameObject obj, int order)
        {
            this.obj = obj;
            this.order = order;
        }
    }

    List<DisplayCupSorter> spriteOrder;

    public Vector3 cupScale = Vector3.one;
    public GameObject addOnPrefab;

    int currentFill;
    List<Image> fills;
    List<Image> dividers;
    Image fillTop;
    public LayoutElement layoutElement;

    int currentAddon;
    List<Image> addOns;
    List<Image> runes;

    CupThumbnailAssetData thumbnailData;

    DrinkOrderData orderData;

    public Transform spriteParent;

    public AddOnList addOnList;

    public void SetCupOrderData(DrinkOrderData orderData)
    {
        this.orderData = orderData;
        // The layer images must exist before SetCupData colours fills and adds add-ons and runes.
        SetCupDetailThumbnailData(orderData.CupDetail.thumbnailData);
        SetCupData(orderData.Data);

    }

    void SetCupData(CupData data)
    {
        // Fills are applied bottom-up, starting from the first layer image.
        currentFill = 0;


        foreach (Fill fill in data.fills) {
            Fill(fill);
        }

        foreach (AddOnData addOnData in data.addOns) {
            AddOn(addOnData);
        }
        foreach (RuneData runeData in data.runes) {
            Rune(runeData);
        }

        Debug.Log("--------");
    }

    void SetCupDetailThumbnailData(CupThumbnailAssetData thumbnailData)
    {
        this.thumbnailData = thumbnailData;
        cupScale = thumbnailData.assetScale;
        // Levels start at 4. With FillCount 3: back 4, fills 5 to 7, fill top 8, dividers 8 and 9,
        // and the front fixed at 20.
        int thumbIndex = 4;

        Sprite backSprite = AssetLoader.Instance.ObjectForKey<Sprite>(thumbnailData.backSprite, typeof(Sprite));
        AddSprite(thumbIndex++, backSprite, "back");

        for (int i = 0; i < thumbnailData.FillCount; i++) {
            Sprite fillSprite = AssetLoader.Instance.ObjectForKey<Sprite>(thumbnailData.FillForIndex(i), typeof(Sprite));
            fills.Add(AddSprite(thumbIndex++, fillSprite, "fill" + (i + 1)));
            // Hidden until Fill shows it, so slots the order does not use stay empty.
            fills[fills.Count - 1].gameObject.SetActive(false);
        }

        Sprite fillTopSprite = AssetLoader.Instance.ObjectForKey<Sprite>(thumbnailData.FillTopForIndex(0), typeof(Sprite));
        fillTop = AddSprite(thumbIndex, fillTopSprite, "fillTops");

        // One divider per boundary between layers. The first shares its level with fillTop and
        // goes after it, because AddSprite places equal levels after existing ones.
        for (int i = 1; i < thumbnailData.FillCount; i++) {
            Sprite dividerSprite = AssetLoader.Instance.ObjectForKey<Sprite>(thumbnailData.DividerForIndex(i - 1), typeof(Sprite));
            dividers.Add(AddSprite(thumbIndex++, dividerSprite, "divider" + (i + 1)));
        }

        Sprite frontSprite = AssetLoader.Instance.ObjectForKey<Sprite>(thumbnailData.frontSprite, typeof(Sprite));
        AddSprite(20, frontSprite, "front");

        layoutElement.preferredHeight = (thumbnailData.cupThumbHeight);
    }

    Image AddSprite(int level, Sprite sprite, string spriteName)
    {
        // Finds the position after the last entry at or below level, so equal levels keep
        // insertion order; e.g. orders 4, 5, 20 with level 5 give index 2, between 5 and 20.
        int resultIndex = 0;
        int iterator = 0;
        for (int i = 1; i <= spriteOrder.Count; i++) {
            DisplayCupSorter c = spriteOrder[i - 1];
            if (c.order <= level) {
                resultIndex = i;
                iterator = i;
                continue;
            } else if (c.order > level) {
                break;
            } else {
                break;
            }
        }

        GameObject go = new GameObject(spriteName, typeof(Image));
        go.transform.SetParent(spriteParent);
        go.transform.SetSiblingIndex(resultIndex);
        go.transform.localPosition = Vector3.zero;
        Image image = go.GetComponent<Image>();
        image.sprite = sprite;
        image.SetNativeSize();
        go.transform.localScale = cupScale;
        spriteOrder.Insert(iterator, new DisplayCupSorter(go, level));

        return image;
    }

    void Awake()
    {
        fills = new List<Image>();
        addOns = new List<Image>();
        runes = new List<Image>();
        dividers = new List<Image>();
        spriteOrder = new List<DisplayCupSorter>();
    }

    void Fill(Fill fill)
    {
        // The order's fills must not outnumber the fill images created from FillCount.
        Image image = fills[currentFill];
        image.gameObject.SetActive(true);
        image.color = fill.Primary;

        if (currentFill > 0) {
            Color firstColor = fills[currentFill - 1].color;
            Color secondColor = fills[currentFill].color;

            float firstBrightness = ((firstColor.r * 299) + (firstColor.g * 587) + (firstColor.b * 114)) / 1000;
            float secondBrightness = ((secondColor.r * 299) + (secondColor.g * 587) + (secondColor.b * 114)) / 1000;

            // Each brightness rounds to 0 or 1, so the average is 0, 0.5 or 1, and the divider is
            // white only when both layers round dark. For example, 0.3 and 0.6 give 0 and 1, an
            // average of 0.5, and a black divider.
            int first = (int)Mathf.Round(firstBrightness);
            int second = (int)Mathf.Round(secondBrightness);

            float average = (first + second) / 2.0f;

            if (average < 0.4) {
                dividers[currentFill - 1].color = Color.white;
            } else {
                dividers[currentFill - 1].color = Color.black;
            }
        }

        currentFill++;
        // The top surface takes the last layer's colour once every fill image is used.
        if (currentFill == fills.Count) {
            fillTop.color = fill.Primary;
        }
    }

    void AddOn(AddOnData data)
    {
        string key = thumbnailData.AddOnKeyForIndex(data.index);
        Sprite thumbnail = AssetLoader.Instance.ObjectForKey<Sprite>(key, typeof(Sprite));

        // Add-ons start at 21, just above the front at 20, and GameManager's per-key offset orders
        // them among themselves.
        int orderValue = 21;

        // reorder based on shader sorting
        orderValue += GameManager.Instance.GetAddOnZOrder(data.key);

        AddSprite(orderValue, thumbnail, "addon" + data.key);

    }


    void Rune(RuneData data)
    {
        string key = thumbnailData.RuneKeyForIndex(data.Index);
        Sprite thumbnail = AssetLoader.Instance.ObjectForKey<Sprite>(key, typeof(Sprite));

        // Runes sit at level 2, behind the back image at 4.
        int orderValue = 2;

        AddSprite(orderValue, thumbnail, "rune" + data.Key);
    }

}
