using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Lanretor.AssetLoader;

public class FrameLoader : MonoBehaviour {
    protected int count;

    [SerializeField]
    protected List<string> assetsToLoad;
    protected Action<FrameLoader> loader;

    /// <summary>
    /// Requests every bundle in assetsToLoad and calls didLoad once each one has reported back.
    /// With an empty list there is nothing to count down, so didLoad is called at once.
    /// </summary>
    public virtual void FrameLoad(Action<FrameLoader> didLoad) {
        loader = didLoad;
        // Set before any request, so a callback that fires synchronously still counts down from
        // the full total.
        count = assetsToLoad.Count;
        if (count == 0) {
            loader(this);
        }
        foreach (string bundleName in assetsToLoad) {
            AssetLoader.Instance.LoadAssetBundle(bundleName, DidLoadBundle);
        }
    }

    protected virtual void DidLoadBundle(string bundlename) {
        count--;
        if (count == 0) {
            loader(this);
        }
    }
}
