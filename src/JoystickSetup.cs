/// <summary>
/// JoystickType offers the values Fixed, Floating and Dynamic, and AxisOptions chooses Both,
/// Horizontal or Vertical axes.
/// </summary>
public enum JoystickType { Fixed, Floating, Dynamic }

public enum AxisOptions { Both, Horizontal, Vertical }
