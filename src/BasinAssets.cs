/*
 * Asset list of basin sprite names, with front, back and water, per level, indexed from level 1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BasinAssets", menuName = "ScriptableObjects/BasinAssets")]
public class BasinAssets : ScriptableObject
{
    [SerializeField]
    BasinAsset[] assets;

    public BasinAsset BasinAssetForLevel(int level){
        // Levels start at 1: level 1 reads assets[0], and level 0 or above Length throws.
        return assets[level - 1];
    }
}

[System.Serializable]
public class BasinAsset : Lanretor.AssetLocation.BundleLocation{
    public string frontAsset;
    public string backAsset;
    public string waterAsset;
}
