using UnityEngine;
using UnityEngine.UI;
using TalnoRa.Comics;
using static Build;

public static partial class Scenes
{
    /// <summary>The intro comic: the manager with its pages (src/Resources/Comics) and the page that shows their panels.</summary>
    static void Comics()
    {
        GameObject panelPrefab = Prefab("ComicPanel");
        Add<ComicPanel>(panelPrefab, ("image", Obj("Image", panelPrefab.transform).AddComponent<Image>()));
        ComicPage page = Add<ComicPage>(Obj("ComicPage"), ("panelPrefab", panelPrefab));
        Add<ComicManager>(Obj("ComicManager"), ("page", page),
            ("pages", new[] { Resources.Load<ComicPageData>("Comics/ComicPage1"), Resources.Load<ComicPageData>("Comics/ComicPage2") }));
    }
}
