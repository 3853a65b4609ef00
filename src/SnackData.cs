/// <summary>
/// Runtime data of a snack order: which snack, what it pays and how much patience it gives back.
/// </summary>
public class SnackData {
    public string key;
    public float price;
    public float patience;

    public SnackData(string key, float price, float patience) {
        this.key = key;
        this.price = price;
        this.patience = patience;
    }
}
