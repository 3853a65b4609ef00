using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.AssetLoader;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class Gnome : MonoBehaviour
{
    /// <summary>
    /// Enum for what layer each sprite should be in relative to the body of the gnome.
    /// </summary>
    private enum GnomeSortOrder
    {
        Bottom = 0,
        Hair,
        Body,
        Arms,
        Head,
        Eyes,
        Beard,
        Mouth,
        Top=9
    }

    [Serializable]
    public class GnomeEmotion
    {
        public string key;
        public string mouthSpriteOpen;
        public string mouthSpriteClosed;
        public string eyesSprite;
    }

    [Serializable]
    public class GnomeAction
    {
        public string key;

        public string leftSprite;
        public Vector3 leftRotation;
        public string rightSprite;
        public Vector3 rightRotation;
    }

    /// <summary>
    /// Name of this gnome's asset bundle to be loaded.
    /// </summary>
    [SerializeField] private string bundlename;

    /// <summary>
    /// Information about gnome behavior for emotions.
    /// </summary>
    [SerializeField] public List<GnomeEmotion> emotions;
    private Hashtable emotionTable;

    /// <summary>
    /// Information about gnome behavior for actions.
    /// </summary>
    [SerializeField] public List<GnomeAction> actions;
    private Hashtable actionTable;

    /// <summary>
    /// Gnome action that should be done immediately after bundle is loaded.
    /// </summary>
    public string defaultAction;

    /// <summary>
    /// Gnome mood that should be set immediately after bundle is loaded.
    /// </summary>
    public string defaultEmotion;

    /// <summary>
    /// /// Spriterenderer for Gnome's left arm.
    /// </summary>
    [SerializeField] private SpriteRenderer leftArmSprite;
    /// <summary>
    /// Gameobject for Gnome's left arm.
    /// </summary>
    [SerializeField] private GameObject leftArm;
    /// <summary>
    /// Spriterenderer for Gnome's right arm.
    /// </summary>
    [SerializeField] private SpriteRenderer rightArmSprite;
    /// <summary>
    /// Gameobject for Gnome's right arm.
    /// </summary>
    [SerializeField] private GameObject rightArm;
    /// <summary>
    /// Spriterenderer for Gnome's eyes.
    /// </summary>
    [SerializeField] private SpriteRenderer eyes;
    /// <summary>
    /// Spriterenderer for Gnome's mouth.
    /// </summary>
    [SerializeField] private SpriteRenderer mouth;
    /// <summary>
    /// Spriterenderer for Gnome's beard.
    /// </summary>
    [SerializeField] private SpriteRenderer beard;
    /// <summary>
    /// SpriteRenderer for Gnome's hair.
    /// </summary>
    [SerializeField] private SpriteRenderer hair;
    /// <summary>
    /// SpriteRenderer for Gnome's body.
    /// </summary>
    [SerializeField] private SpriteRenderer body;
    /// <summary>
    /// SpriteRenderer for Gnome's head.
    /// </summary>
    [SerializeField] private SpriteRenderer head;
    /// <summary>
    /// Top startfield sparkle for when gnome is active.
    /// </summary>
    [SerializeField] private ParticleSystem topSparkle;
    /// <summary>
    /// Bottom gnome sparkle for when gnome is active.
    /// </summary>
    [SerializeField] private ParticleSystem bottomSparkle;
    /// <summary>
    /// Audio source used for speaking.
    /// </summary>
    [SerializeField] private AudioSource talkSource;
    /// <summary>
    /// List of possible sounds for when gnome speaks - picked randomly.
    /// </summary>
    [SerializeField] private List<AudioClip> clips;

    /// <summary>
    /// Sprite to use for gnome mouth open.
    /// </summary>
    private Sprite openSprite;
    /// <summary>
    /// Sprite to use for gnome mouth closed.
    /// </summary>
    private Sprite closeSprite;
    /// <summary>
    /// Has the asset bundle been loaded.
    /// </summary>
    private bool bundleIsLoaded;
    /// <summary>
    /// Coroutine invoked when gnome is talking.
    /// </summary>
    private Coroutine talkRoutine;
    /// <summary>
    /// Current action to be enacted. Value provided by TemperamentProvider.
    /// </summary>
    public string currentAction;
    /// <summary>
    /// Current emotion to be enacted. Value provided by even TemperamentProvider
    /// </summary>
    public string currentEmotion;
    /// <summary>
    /// Sorting order to be used as base for each sprite.
    /// </summary>
    public int currentOrder = 500;
    /// <summary>
    /// Should the gnome talk.
    /// </summary>
    public bool shouldTalk = true;

    void Awake()
    {
        emotionTable = new Hashtable();
        foreach (GnomeEmotion emotion in emotions)
        {
            emotionTable.Add(emotion.key, emotion);
        }

        actionTable = new Hashtable();
        foreach (GnomeAction action in actions)
        {
            actionTable.Add(action.key, action);
        }

        currentAction = defaultAction;
        currentEmotion = defaultEmotion;
        bundleIsLoaded = false;
    }

    /// <summary>
    /// Utility function to set the alpha of a spriterenderer.
    /// </summary>
    /// <param name="spriter">Spriterenderer to change color of.</param>
    /// <param name="alpha">Float value between 0 and 1 to use as alpha.</param>
    private void SetColorAlpha(SpriteRenderer spriter, float alpha)
    {
        Color temp = spriter.color;
        temp.a = alpha;
        spriter.color = temp;
    }
    // Use this for initialization
    void Start()
    {
        topSparkle.Stop();
        bottomSparkle.Stop();
        SetColorAlpha(leftArmSprite, 0);
        SetColorAlpha(rightArmSprite, 0);
        SetColorAlpha(eyes, 0);
        SetColorAlpha(mouth, 0);
        SetColorAlpha(beard, 0);
        SetColorAlpha(hair, 0);
        SetColorAlpha(body, 0);
        SetColorAlpha(head, 0);

        AssetLoader.Instance.LoadAssetBundle(bundlename, DidLoadBundle);
        SetDrawOrder(currentOrder);
    }

    /// <summary>
    /// Callback to invoke after bundle as been loaded.
    /// </summary>
    /// <param name="bundlename">Name of bundle to be loaded. Will always be the same value passed in Start.</param>
    private void DidLoadBundle(string bundlename)
    {
        bundleIsLoaded = true;
        SetAction(currentAction);
        SetEmotion(currentEmotion);
        topSparkle.Play();
        bottomSparkle.Play();
        SetColorAlpha(leftArmSprite, 1);
        SetColorAlpha(rightArmSprite, 1);
        SetColorAlpha(eyes, 1);
        SetColorAlpha(mouth, 1);
        SetColorAlpha(beard, 1);
        SetColorAlpha(hair, 1);
        SetColorAlpha(body, 1);
        SetColorAlpha(head, 1);
        if(shouldTalk && talkRoutine==null)
        {
            talkRoutine = StartCoroutine(TalkRoutine(4));
        }
    }

    /// <summary>
    /// Utility function to return a random clip from possible talking sounds.
    /// </summary>
    /// <returns>Random audioclip, or null if no clips exist.</returns>
    private AudioClip RandomClip()
    {
        if (clips.Count > 0)
        {
            return clips[UnityEngine.Random.Range(0, clips.Count)];
        }
        return null;
    }

    /// <summary>
    /// Coroutine for playing a random clip, and opening/closing the gnome's mouth.
    /// </summary>
    /// <param name="talkCount">Number of times to play random clip.</param>
    /// <returns>Enumerator driving the coroutine.</returns>
    private IEnumerator TalkRoutine(int talkCount)
    {
        if (talkSource != null)
        {
            talkSource.clip = RandomClip();
            AudioManager.PlaySFX(talkSource);
        }
        while (talkCount-- > 0)
        {
            mouth.sprite = openSprite;
            yield return new WaitForSeconds(0.2F);
            mouth.sprite = closeSprite;
            yield return new WaitForSeconds(0.05F);
        }
        talkRoutine = null;
    }

    /// <summary>
    /// Stop the gnome from playing their talking animation.
    /// </summary>
    public void NoTalk()
    {
        shouldTalk = false;
        if(talkRoutine!=null)
        {
            if (talkSource != null)
            {
                talkSource.Stop();
            }
            StopCoroutine(talkRoutine);
            talkRoutine = null;
        }
        if (closeSprite != null)
        {
            mouth.sprite = closeSprite;
        }
    }

    /// <summary>
    /// Allow the gnome to play their talking animation.
    /// </summary>
    public void Talk()
    {
        shouldTalk = true;
        if(bundleIsLoaded && talkRoutine == null)
        {            
            talkRoutine = StartCoroutine(TalkRoutine(4));
        }
    }

    /// <summary>
    /// Change the gnome's action.
    /// </summary>
    /// <param name="actionName">Name of gnome action to change to.</param>
    public void SetAction(string actionName)
    {
        if (!actionTable.ContainsKey(actionName))
        {
            return;
        }
        currentAction = actionName;
        if (bundleIsLoaded)
        {
            GnomeAction tempAction = (GnomeAction)actionTable[actionName];
            leftArm.transform.localRotation = Quaternion.Euler(tempAction.leftRotation);
            leftArmSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(tempAction.leftSprite, typeof(Sprite));
            rightArm.transform.localRotation = Quaternion.Euler(tempAction.rightRotation);
            rightArmSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(tempAction.rightSprite, typeof(Sprite));
        }
    }
    
    /// <summary>
    /// Change the gnome's emotion.
    /// </summary>
    /// <param name="emotionName">Name of gnome emotion to change to.</param>
    public void SetEmotion(string emotionName)
    {
        if(!emotionTable.ContainsKey(emotionName))
        {
            return;
        }
        currentEmotion = emotionName;
        if (bundleIsLoaded)
        {
            GnomeEmotion tempEmotion = (GnomeEmotion)emotionTable[emotionName];
            openSprite = AssetLoader.Instance.ObjectForKey<Sprite>(tempEmotion.mouthSpriteOpen, typeof(Sprite));
            closeSprite = AssetLoader.Instance.ObjectForKey<Sprite>(tempEmotion.mouthSpriteClosed, typeof(Sprite));
            eyes.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(tempEmotion.eyesSprite, typeof(Sprite));
            mouth.sprite = closeSprite;
        }
    }

    /// <summary>
    /// Set the drawing order of the gnome.
    /// </summary>
    /// <param name="Order">Lowest value of the gnomes layers. This value + 9 is the value for the top sparkle.</param>
    public void SetDrawOrder(int Order)
    {
        ParticleSystemRenderer tempTopSpark = topSparkle.GetComponent<ParticleSystemRenderer>();
        tempTopSpark.sortingOrder = Order + (int)GnomeSortOrder.Top;
        ParticleSystemRenderer tempBotSpark = bottomSparkle.GetComponent<ParticleSystemRenderer>();
        tempBotSpark.sortingOrder = Order + (int)GnomeSortOrder.Bottom;

        eyes.sortingOrder = Order + (int)GnomeSortOrder.Eyes;
        mouth.sortingOrder = Order + (int)GnomeSortOrder.Mouth;
        leftArmSprite.sortingOrder = Order + (int)GnomeSortOrder.Arms;
        rightArmSprite.sortingOrder = Order + (int)GnomeSortOrder.Arms;
        beard.sortingOrder = Order + (int)GnomeSortOrder.Beard;
        hair.sortingOrder = Order + (int)GnomeSortOrder.Hair;
        body.sortingOrder = Order + (int)GnomeSortOrder.Body;
        head.sortingOrder = Order + (int)GnomeSortOrder.Head;
    }
}
