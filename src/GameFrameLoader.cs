using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;

public class GameFrameLoader : FrameLoader {

    public GameFrameLoader() { }

    public override void FrameLoad (Action<FrameLoader> didLoad) {
        loader = didLoad;
        List<string> extraBundles = Bribedex.Singleton<GameManager>.Instance.AssetsToLoad();
        List<string> upgradeBundles = UpgradeManager.Instance.AssetsToLoad();
        // Counts all three lists before the first request, so completion fires only after the last
        // bundle from any list. If all three lists are empty, didLoad is called at once.
        count = upgradeBundles.Count + extraBundles.Count + assetsToLoad.Count;
        if (count == 0) {
            loader(this);
        }
        foreach (string bundleName in assetsToLoad) {
            AssetLoader.Instance.LoadAssetBundle(bundleName, DidLoadBundle);
        }

        foreach (string asset in upgradeBundles)
        {
            AssetLoader.Instance.LoadAssetBundle(asset, DidLoadBundle);
        }

        foreach (string asset in extraBundles)
        {
            AssetLoader.Instance.LoadAssetBundle(asset, DidLoadBundle);
        }
    }
}
