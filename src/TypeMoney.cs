/// <summary>
/// The kind passed with an amount, as AddMoney takes Coin; the default value is Coin.
/// </summary>
public enum TypeMoney
{
    Coin,
    Diamond,
    Free
}
