/// <summary>
/// Lists three space choices; Global, as the zero value, is the default.
/// </summary>
public enum GradientSpace
{
    Global,
    Local,
    four_points
}
