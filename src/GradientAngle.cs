/// <summary>
/// Lists three angle choices; Vertical, as the zero value, is the default.
/// </summary>
public enum GradientAngle
{
    Vertical,
    Horizontal,
    Diagonal
}
