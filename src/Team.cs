/// <summary>
/// Two sides plus None; None has underlying value 2.
/// </summary>
public enum Team
{
    A,
    B,
    None
}
