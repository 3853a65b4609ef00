/*
 * Loads the bundles that mainMenuObjs asks for and reports completion through the inherited
 * count-down in DidLoadBundle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;

public class MainMenuFrameLoader : FrameLoader {

    public MainMenuObjects mainMenuObjs;

    public override void FrameLoad(Action<FrameLoader> didLoad) {
        loader = didLoad;
        List<string> bundles = mainMenuObjs.AssetsToLoad();
        // There is no zero-count shortcut here, so didLoad runs only from DidLoadBundle.
        count = bundles.Count;
        foreach(string bundleName in bundles) {
            AssetLoader.Instance.LoadAssetBundle(bundleName, DidLoadBundle);
        }
    }
}
