/// <summary>
/// Three axes, with X as the default zero value.
/// </summary>
public enum _Axis{X, Y, Z}
