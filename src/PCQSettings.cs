/// <summary>
/// PC quality choices, in the order the pause menus cast them (0 Ultra .. 3 Low).
/// </summary>
public enum PCQSettings { Ultra, Hi, Medium, Low }
