using UnityEngine;

/// <summary>
/// Reward dialog ("you earned ..."), in a single- or double-pane layout. It keeps which
/// currencies were earned, the balances from before the earning and the coin counts for the
/// flying-currency animation that its delegate plays on confirm.
/// </summary>
public class EarningModal : BasicModal
{
	public ShopPrice shopPrice;

	[SerializeField]
	private GameObject singlePane;
	[SerializeField]
	private GameObject doublePane;
	/// <summary>
	/// The price rows of each layout; EnableDoublePane points shopPrice at the one shown.
	/// </summary>
	[SerializeField]
	private ShopPrice singlePanePrice;
	[SerializeField]
	private ShopPrice doublePanePrice;

	public bool hasCoin;
	public bool hasRuby;
	public bool hasSapphire;

	public float baseCoin;
	public float baseRuby;
	public float baseSapphire;

	public CurrencyValueCount coinCVC;
	public CurrencyValueCount rubyCVC;
	public CurrencyValueCount sapphireCVC;

	public void EnableDoublePane(bool enabled)
	{
		if (singlePane != null)
		{
			singlePane.SetActive(!enabled);
		}
		if (doublePane != null)
		{
			doublePane.SetActive(enabled);
		}

		ShopPrice price = enabled ? doublePanePrice : singlePanePrice;
		if (price != null)
		{
			shopPrice = price;
		}
	}
}
