/// <summary>
/// Behaviour choices: passive, jump-and-fly and fly-away, with None as the default value.
/// </summary>
public enum TypeAI
{
    None,
    PassiveBehaviour,
    JumpAndFly,
    FlyAway
}
