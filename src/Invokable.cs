/// <summary>
/// Holds any method that takes no arguments and returns nothing, to call later.
/// </summary>
public delegate void Invokable();
