/*
 * Builds a layered thumbnail preview from UI Images. Load clears the previous images, picks one
 * asset per layer from the player's levels, and asks AssetLoader for each distinct bundle.
 * DidLoadBundle ticks the bundles off, and after the last one LoadPairs creates, tints and places
 * one Image per chosen asset. The loading indicator runs until the images exist or nothing needs
 * loading. A new Load resets the pending bundles, so callbacks for bundles it no longer wants are
 * ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using Lanretor.AssetLoader;
using UnityEngine.UI;

public class ShopThumbnailLoader : IndicatorLoad
{
    /// <summary>
    /// The source of layout data and asset descriptions, both looked up by key.
    /// </summary>
    public ShopThumbnailList list;

    public string thumbnailToLoad;

    public List<Image> images;

    /// <summary>
    /// The chosen assets paired with their layers, held until every bundle has arrived.
    /// </summary>
    private List<ShopThumbnailPair> assetsToLoad; 
    /// <summary>
    /// Bundles still awaited; LoadPairs runs when this list empties.
    /// </summary>
    private List<string> bundles;
    
    void Awake()
    {
        images = new List<Image>();
    }

    void Start()
    {
        // The indicator shows from the start, before any Load.
        StartIndicator();
    }

    public void Load(string key)
    {
        StartIndicator();
        Unload();
        assetsToLoad = new List<ShopThumbnailPair>();
        ShopThumbnailData shopThumb = list.DataForKey(key);

        if (shopThumb != null)
        {
            // In this mode a layer appears only when the player's level for levelKey is at least
            // levelValue, always with its first asset key. Layers without a level key are skipped
            // in both modes.
            if (shopThumb.useValues)
            {
                foreach (ShopThumbPosition pos in shopThumb.positions)
                {
                    if (pos.levelKey != null && pos.levelKey.Length > 0)
                    {
                        int characterLevel = PlayerData.Instance.LevelForKey(pos.levelKey);
                        if (characterLevel >= pos.levelValue)
                        {
                            string assetKey = pos.assetKeys[0];
                            
                            if (assetKey != null && assetKey.Length > 0)
                            {
                                ShopThumbnailAsset thumbAsset = list.AssetForKey(assetKey);

                                if (thumbAsset != null)
                                {
                                    ShopThumbnailPair thumbPair = new ShopThumbnailPair(thumbAsset, pos);
                                    assetsToLoad.Add(thumbPair);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (ShopThumbPosition pos in shopThumb.positions)
                {
                    if (pos.levelKey != null && pos.levelKey.Length > 0)
                    {
                        int characterLevel = PlayerData.Instance.LevelForKey(pos.levelKey);
                        // The player's level picks the asset: level 3 with levelAdjustment 0 reads
                        // assetKeys[2], and with levelAdjustment -1 reads assetKeys[1]. The
                        // computed index must fall inside the list.
                        string assetKey = pos.assetKeys[characterLevel - 1 + pos.levelAdjustment];
                        if (assetKey != null && assetKey.Length > 0)
                        {
                            ShopThumbnailAsset thumbAsset = list.AssetForKey(assetKey);

                            if (thumbAsset != null)
                            {
                                ShopThumbnailPair thumbPair = new ShopThumbnailPair(thumbAsset, pos);
                                assetsToLoad.Add(thumbPair);
                            }
                        }
                    }
                }
            }
            
            // Each bundle is requested once. Requests go through a separate copy because
            // DidLoadBundle removes entries from bundles; if a load completes during the call, the
            // loop is not walking the list that changes.
            List<string> tempBundles = new List<string>();
            bundles = new List<string>();
            foreach (ShopThumbnailPair pair in assetsToLoad)
            {
                string bundle = pair.asset.assetBundleName;
                if (!bundles.Contains(bundle))
                {
                    bundles.Add(bundle);
                    tempBundles.Add(bundle);
                }
            }
            
            foreach (string bundle in tempBundles)
            {
                AssetLoader.Instance.LoadAssetBundle(bundle, DidLoadBundle);
            }
        }

        // No bundle to wait for: nothing will call back, so the (empty) preview is done now.
        if (assetsToLoad.Count == 0)
        {
            StopIndicator();
        }
    }

    public void Unload()
    {
        foreach (Image image in images)
        {
            // Destroys the objects from the previous Load, so only one preview exists at a time.
            Destroy(image.gameObject);
        }
        images.Clear();
    }

    private void DidLoadBundle(string bundle)
    {
        // Ignores bundles that are not pending.
        if (bundles.Contains(bundle))
        {
            bundles.Remove(bundle);

            if (bundles.Count == 0)
            {
                LoadPairs();
            }
        }
    }

    private void LoadPairs()
    {
        foreach (ShopThumbnailPair pair in assetsToLoad)
        {
            GameObject go = new GameObject(pair.asset.assetKey, typeof(Image));
            Image image = go.GetComponent<Image>();
            // The sprite is fetched by asset name, so its bundle must already be loaded, which
            // DidLoadBundle ensures before calling here.
            image.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(pair.asset.assetName, typeof (Sprite));
            image.SetNativeSize();

            images.Add(image);

            //set color
            if (pair.position.colorKey == Color.white)
            {
                image.color = pair.asset.color;
            }
            else
            {
                image.color = pair.position.colorKey;
            }


            // Images are created in assetsToLoad order, so later layers become later siblings and
            // draw on top. Local scale is reset after parenting, and then the layer's local
            // position and Euler rotation are applied.
            go.transform.SetParent(this.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = pair.position.position;
            go.transform.localRotation = Quaternion.Euler(pair.position.rotation);
        }

        StopIndicator();
    }

    private class ShopThumbnailPair
    {
        public ShopThumbnailAsset asset;
        public ShopThumbPosition position;

        public ShopThumbnailPair(ShopThumbnailAsset asset, ShopThumbPosition position)
        {
            this.asset = asset;
            this.position = position;
        }
    }
}
