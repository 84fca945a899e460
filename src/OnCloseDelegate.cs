/// <summary>
/// Parameterless callback with no return value, matching any void() method or lambda.
/// </summary>
public delegate void OnCloseDelegate();
