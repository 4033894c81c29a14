/// <summary>
/// Mix is the default, as the zero value of this enum.
/// </summary>
public enum GradientBlend
{
    Mix,
    Add,
    Multiply
}
