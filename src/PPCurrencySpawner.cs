/*
 * Turns a currency amount into a number of flying particles and a value per particle, then sends
 * them toward the matching HUD counter. The count helpers choose counts by value band. SpawnItem
 * finds the target by tag and takes the bar callback from CoinFrame, then hands CurrencyBurstData
 * to SpawnParticle. Loading events clear old bursts when a load begins and register the ruby,
 * sapphire and coin sprites when it ends. Those sprite names must match the item names used in
 * SpawnItem.
 */
using UnityEngine;
using TalnoRa.UI;

public class PPCurrencySpawner : CurrencySpawner
{
  CoinFrame coinFrame;
  public CoinFrame CoinFrame 
  { 
    get
    {
      // Looked up by tag on first use and cached; if no object has the tag, the lookup throws.
      if(coinFrame == null)
      {
        coinFrame = GameObject.FindWithTag("CoinFrame").GetComponent<CoinFrame>();
      };
      return coinFrame;
    } 
  }
    
  public static CurrencyValueCount CoinCountForValue(int coinValue)
  {
    // Each band divides by its interval, truncates and clamps. For example, 100 gives 3 particles
    // of about 33.3 each, while 10 clamps up to 1 particle worth 10.
    if(coinValue <= 400)
    {
      int lower = 1;
      int upper = 15;
      float interval = 27f;
      int count = Mathf.Clamp((int)(coinValue/interval),lower,upper);
      float value = (float)coinValue/(float)count;
      return new CurrencyValueCount(count, value);
    }
    else if(coinValue <= 2500)
    {
      int lower = 15;
      int upper = 25;
      float interval = 100f;
      // 1000 gives 10, which clamps to 15 particles of about 66.7 each; 2500 gives 25 particles of
      // 100 each.
      int count = Mathf.Clamp((int)(coinValue/interval),lower,upper);
      
      float value = (float)coinValue/(float)count;
      return new CurrencyValueCount(count, value);
    }
    else if(coinValue <= 100000)
    {
      int lower = 25;
      int upper = 40;
      float interval = 2500f;
      int count = Mathf.Clamp((int)(coinValue/interval),lower,upper);
      
      float value = (float)coinValue/(float)count;
      return new CurrencyValueCount(count, value);
    }
    else
    {
      int lower = 40;
      int upper = 60;
      float interval = 4500f;
      // 200000 gives 44 particles of about 4545 each; anything from 270000 up is capped at 60.
      int count = Mathf.Clamp((int)(coinValue/interval),lower,upper);
      
      float value = (float)coinValue/(float)count;
      return new CurrencyValueCount(count, value);
    }
  }

  public static CurrencyValueCount GemCountForValue(int gemValue)
  {
    if(gemValue < 10)
    {
      // Below 10, there is one gem particle per unit, so 0 spawns no particles.
      return new CurrencyValueCount(gemValue, 1f);
    }
    else if(gemValue < 100)
    {
      int lower = 10;
      int upper = 20;
      float interval = 5f;
      // 50 gives 10 particles of 5 each; 99 gives 19 particles of about 5.2 each.
      int count = Mathf.Clamp((int)(gemValue/interval),lower,upper);
      
      float value = (float)gemValue/(float)count;
      return new CurrencyValueCount(count, value);
    }
    else
    {
      // From 100 up, there are always 30 particles; 300 gives 10 per particle.
      int upper = 30;
      float value = (float)gemValue/(float)upper;
      return new CurrencyValueCount(upper, value);
    }
  }

  public virtual void SpawnItem(Vector3 position, float startAmount, CurrencyValueCount cvc, CurrencyType type, float spawnScale=1f)
  {
    string itemName = string.Empty;
    Vector3 targetPosition;
    ICurrencyCallback callback;

    if(type == CurrencyType.Ruby)
    {
      itemName = "ruby";
      GameObject target = GameObject.FindWithTag("RubyTarget");
      targetPosition = target.transform.position;

      callback = CoinFrame.GetComponent<CoinFrame>().rubyBar;
    }
    else if(type == CurrencyType.Sapphire)
    {
      itemName = "sapphire";
      GameObject target = GameObject.FindWithTag("SapphireTarget");
      targetPosition = target.transform.position;

      callback = CoinFrame.GetComponent<CoinFrame>().sapphireBar;
    }
    else
    {
      // Any type other than Ruby or Sapphire is shown as coins.
      itemName = "coin";
      GameObject target = GameObject.FindWithTag("CoinTarget");
      targetPosition = target.transform.position;

      callback = CoinFrame.GetComponent<CoinFrame>().coinsBar;
    }

    CurrencyBurstData data = new CurrencyBurstData(itemName, cvc);
    data.callback = callback;
    data.startAmount = startAmount;
    data.spawnScale = spawnScale;

    SpawnParticle(position, targetPosition, data);
  }

  void OnEnable()
  {
    Bribedex.Singleton<EventManager>.Instance.AddListener<LoadingFinishEnd> (DidFinishLoading);
    Bribedex.Singleton<EventManager>.Instance.AddListener<LoadingBeginStart> (DidLoad);
  }
  
  void OnDisable()
  {
    if (Bribedex.Singleton<EventManager>.Instance != null) 
    {
      Bribedex.Singleton<EventManager>.Instance.RemoveListener<LoadingFinishEnd> (DidFinishLoading);
      Bribedex.Singleton<EventManager>.Instance.RemoveListener<LoadingBeginStart> (DidLoad);
    }
  }

  void DidLoad(LoadingBeginStart startEvent)
  {
    // Bursts from the previous scene are destroyed and the list is emptied when loading begins.
    foreach(CurrencyBurst b in roots)
    {
      if(b != null)
      {
        Destroy(b.gameObject);
      }
    }
    roots.Clear();
  }

  void DidFinishLoading(LoadingFinishEnd loadingEnd)
  {
    AddSpritePair(new SpritePair("ruby", Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>("universal_ruby",typeof(Sprite))));
    AddSpritePair(new SpritePair("sapphire", Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>("universal_sapphire",typeof(Sprite))));
    AddSpritePair(new SpritePair("coin", Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>("universal_coin",typeof(Sprite))));
  }
}
