/// <summary>
/// Saved timer kinds; while a DoubleCoinsTimer is running, GetBonusCoinFactor gives 2.
/// </summary>
public enum TypeTimer
{
    CreateCapsuleTimer,
    DoubleCoinsTimer
}
