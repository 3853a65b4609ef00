/*
 * Shows the result of a save-file load and lets the player confirm or cancel it. OnEnable and
 * OnDisable subscribe LoadSavefile to SavefileLoadedEvent only while the frame is enabled.
 * LoadSavefile fills the message, keeps the event's action, redirection, save data and bonus coins
 * in fields, and picks which buttons show. ButtonConfirm later applies that action and navigates,
 * and DidPressBack routes to cancel or confirm. A load event must therefore arrive before either
 * button is used.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using TalnoRa.UI;

public class GetSaveFrame : ScalingFrame
{
    public GameObject closeButton;
    public GameObject continueButton;
    public GameObject cancelButton;

    public SmartLocalization.Editor.LocalizedText messageText;


    LoadSaveAction action;
    string sceneRedirection;

    float coinsPreAnim;
    int bonusCoins;
    PlayfabSaveData saveData;
    string facebookUserId;
    public Transform coinsOrigin;

    void Start()
    {

    }

    void OnEnable()
    {
        Bribedex.Singleton<EventManager>.Instance.AddListener<SavefileLoadedEvent>(LoadSavefile);
    }
    void OnDisable()
    {
        Bribedex.Singleton<EventManager>.Instance.RemoveListener<SavefileLoadedEvent>(LoadSavefile);
    }

    public void LoadSavefile(SavefileLoadedEvent loadEvent)
    {
        LoadingIndicator loadingIndicator = GameObject.FindGameObjectWithTag("LoadingIndicator").GetComponent<LoadingIndicator>();
        loadingIndicator.HideLoading();

        // The action is kept so ButtonConfirm and DidPressBack can branch on it.
        action = loadEvent.action;

        // For every action except Error the message is a localization key; an Error message is
        // written straight into the Text as-is.
        if (action != LoadSaveAction.Error)
        {
            messageText.localizedKey = loadEvent.message;
        }
        else
        {
            messageText.GetComponent<Text>().text = loadEvent.message;
        }
        sceneRedirection = loadEvent.sceneRedirection;

        // Replace and reset need an explicit choice, so the close button is hidden and
        // continue/cancel stay visible; every other action keeps only the close button.
        if (action == LoadSaveAction.ReplaceSave || action == LoadSaveAction.ResetSave)
        {
            closeButton.SetActive(false);
            saveData = loadEvent.saveData;
            facebookUserId = loadEvent.facebookUserId;
        }
        else
        {
            continueButton.SetActive(false);
            cancelButton.SetActive(false);
        }

        // The bonus is credited and saved at load time, before any confirm. coinsPreAnim holds the
        // old balance for the coin animation: with 100 coins and a 50 bonus it stores 100 and the
        // balance becomes 150.
        if (action == LoadSaveAction.LinkFacebook)
        {
            bonusCoins = loadEvent.bonusCoins;
            coinsPreAnim = PlayerData.Instance.CurrentCoins;
            PlayerData.Instance.EarnCoins(bonusCoins);
            PlayerManager.Instance.Save();
        }
    }

    public void ButtonConfirm()
    {
        if (action == LoadSaveAction.LinkFacebook)
        {
            // The coin fly-in is only spawned in MapScene; elsewhere the coins are already
            // credited and only the close event is raised.
            if (SceneManager.GetActiveScene().name == "MapScene")
            {
                Vector3 origin = coinsOrigin.position;
                PPCurrencySpawner coinSpawner = GameObject.FindWithTag("CoinLayer").GetComponent<PPCurrencySpawner>();
                CurrencyValueCount coinCount = PPCurrencySpawner.CoinCountForValue(bonusCoins);
                coinSpawner.SpawnItem(origin, coinsPreAnim, coinCount, CurrencyType.Coin);
            }
            Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new CloseFacebookFrameEvent());
        }
        else if (action == LoadSaveAction.ReplaceSave)
        {
            PlayerData.Instance.ChangePlayerData(saveData);
            Bribedex.Singleton<LocalizationManager>.Instance.RefreshLanguage();
            PlayerManager.Instance.Save();
        }
        else if (action == LoadSaveAction.ResetSave)
        {
            PlayerManager.Instance.ClearSaveData();
            PlayerManager.Instance.Save();
        }
        else if (action == LoadSaveAction.DoNothing)
        {
            Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new CloseFacebookFrameEvent());
        }

        // "ReloadCurrent" reloads the active scene by name, any other non-empty value is treated
        // as a scene name, and an empty value just hides this frame.
        if (sceneRedirection == "ReloadCurrent")
        {
            PPFrameManager.Instance.NavigateToScene(SceneManager.GetActiveScene().name);
        }
        else if (sceneRedirection != string.Empty)
        {
            PPFrameManager.Instance.NavigateToScene(sceneRedirection);
        }
        else
        {
            PPFrameManager.Instance.HideCurrent();
        }
    }

    public void ButtonCancel()
    {
        Facebook.Unity.FB.LogOut();
        PPFrameManager.Instance.HideCurrent();
    }

    /// <summary>
    /// On replace or reset, back acts as cancel, so nothing is applied. For other actions it acts
    /// as confirm, so a Facebook bonus still animates.
    /// </summary>
    public override void DidPressBack()
    {
        if (action == LoadSaveAction.ReplaceSave || action == LoadSaveAction.ResetSave)
        {
            ButtonCancel();
        }
        else
        {
            ButtonConfirm();
        }
    }
}

/// <summary>
/// Empty marker event raised when confirming LinkFacebook or DoNothing.
/// </summary>
public class CloseFacebookFrameEvent : GameEvent { }
