/// <summary>
/// The two kinds of add-on: condiments (jars) and garnishes (sacks).
/// </summary>
public enum AddOnType {
    Condiment,
    Garnish
}
