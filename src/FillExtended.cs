/// <summary>
/// A fill chosen by PotionMasterList.RandomFill, with the add-on slots (condiment, garnish, rune)
/// that the randomiser opened while choosing it.
/// </summary>
public class FillExtended {
    public Fill fill;
    public bool condiment;
    public bool garnish;
    public bool rune;

    public FillExtended() {
        fill = null;
        condiment = false;
        garnish = false;
        rune = false;
    }
}
