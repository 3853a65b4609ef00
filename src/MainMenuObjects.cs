/*
 * Sets up the main menu's background, logo, character and title banner once loading finishes, and
 * plays the logo in and out. AssetsToLoad names the one bundle to load. The LoadingFinishStart
 * event then builds the logo from either a Spine prefab or a static one, chosen by the same
 * setting. The banner is shown only when the localized title differs from a fixed string, and that
 * choice is kept so ShowLogo can restore it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Lanretor.UI;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;

using Spine.Unity;

using SmartLocalization;

using Bribedex;

public class MainMenuObjects : MonoBehaviour, IFrameLoad {

    public SkeletonAnimation characterSpine;
    public Animator logoAnimator;
    public AssetPlacer bgPlacer;
    public AssetPlacer characterPlacer;
    public SkeletonGraphic spine;
    public RectTransform rootTransform;
    public AssetLocation spineLocation;
    public AssetLocation staticLocation;
    public Animator bannerAnimator;
    public Text bannerText;

    private bool isVisible = false;
    private bool showBanner = false;

    private void Start()
    {
        string title = LanguageManager.Instance.GetTextValue("MainMenu.GameTitle");
        bool gameLive = (title != "Potion Punch");
        // Kept for ShowLogo, which shows the banner again after HideLogo.
        showBanner = gameLive;

        bannerText.text = title;
        bannerAnimator.SetBool("Show", gameLive);
    }

    private void OnChangeLanguage(LanguageManager languageManager)
    {
        string title = languageManager.GetTextValue("MainMenu.GameTitle");
        bool gameLive = (title != "Potion Punch");
        showBanner = gameLive;

        // On a language change the choice is always saved, but the banner is only touched while
        // the logo is visible; a hidden logo gets it back from ShowLogo.
        if (isVisible)
        {
            bannerText.text = title;
            bannerAnimator.SetBool("Show", gameLive);
        }
    }

    private void ReplaceMainMenuAssets()
    {
        GameObject go = null;

        if (SystemSettings.UseSpineForLoading)
        {
            go = AssetLoader.Instance.ObjectForKey<GameObject>(spineLocation.assetName, typeof(GameObject));
        }
        else
        {
            go = AssetLoader.Instance.ObjectForKey<GameObject>(staticLocation.assetName, typeof(GameObject));
        }

        GameObject bg = GameObject.Instantiate(go);
        bg.transform.SetParent(rootTransform);
        bg.transform.localScale = Vector3.one;
        bg.transform.localPosition = Vector3.zero;
        // A static prefab has no SkeletonGraphic, so spine becomes null and ShowLogo and HideLogo
        // fall back to the Animator.
        spine = bg.GetComponent<SkeletonGraphic>();
        logoAnimator = bg.GetComponent<Animator>();

        ShowLogo();
    }

    public List<string> AssetsToLoad()
    {
        List<string> bundles = new List<string>();
        if (SystemSettings.UseSpineForLoading)
        {
            // Lists a single bundle, matching the prefab ReplaceMainMenuAssets later picks with
            // the same setting.
            bundles.Add(spineLocation.assetBundleName);
        }
        else
        {
            bundles.Add(staticLocation.assetBundleName);
        }

        return bundles;
    }


    #region event handling

    void OnEnable()
    {
        Singleton<EventManager>.Instance.AddListener<LoadingFinishStart>(WillHideLoading);
        LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
    }

    void OnDisable()
    {
        if (Singleton<EventManager>.Instance != null)
        {
            Singleton<EventManager>.Instance.RemoveListener<LoadingFinishStart>(WillHideLoading);
        }

        if (LanguageManager.Instance != null)
        {
            LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
    }

    #endregion

    private void WillHideLoading(LoadingFinishStart startEvent)
    {
        bgPlacer.ReplaceAssets(null);
        ReplaceMainMenuAssets();
        // DidLoadCharacter runs as the character placer's completion callback and starts the
        // character's looping animation.
        characterPlacer.ReplaceAssets(DidLoadCharacter);
    }

    private void ShowLogo()
    {
        if (spine != null)
        {
            Spine.Animation introAnim = spine.SkeletonData.FindAnimation("intro");
            spine.AnimationState.SetAnimation(0, "intro", false);
            // The looping animation is queued on the same track with a delay of the intro's
            // duration, so it follows the intro.
            spine.AnimationState.AddAnimation(0, "loop", true, introAnim.Duration);
        }
        else
        {
            logoAnimator.SetTrigger("Show");
        }

        isVisible = true;

        if (showBanner)
        {
            bannerAnimator.SetBool("Show", true);
        }
    }

    public void HideLogo()
    {
        if(spine != null)
        {
            spine.AnimationState.SetAnimation(0, "outtro", false);
        }
        else
        {
            logoAnimator.SetTrigger("Hide");
        }
        isVisible = false;
        // The banner is hidden whatever showBanner holds.
        bannerAnimator.SetBool("Show", false);
    }

    private void DidLoadCharacter()
    {
        characterSpine.state.SetAnimation(0, "animation", true);
    }
}
