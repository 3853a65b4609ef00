using System.Collections.Generic;
using UnityEngine;

namespace TalnoRa.Comics
{
    /// <summary>
    /// Serializable panel settings: the location of the sprite asset, the RectTransform layout
    /// (position, Euler rotation, scale), and the camera start position followed by its animation
    /// points.
    /// </summary>
    [System.Serializable]
    [ExecuteInEditMode]
    public class ComicPanelData
    {
        public Lanretor.AssetLocation.AssetLocation location;
        public Vector2 anchoredPosition;
        public Vector3 rotation;
        public Vector3 scale;

        public Vector3 defaultPosition; //Camera's default position when first loading
        public List<Vector3> animation;
    }
}
