/// <summary>
/// Holds shared constants; VerticalAxis is the Input Manager axis that PlayerInput reads for
/// turning.
/// </summary>
public class GlobalVars
{
    public const string VerticalAxis = "Vertical";
}
