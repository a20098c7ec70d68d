/// <summary>
/// Handbook class, as in the class attribute of the handbook table; Nil means every class.
/// </summary>
public enum HandbookType
{
    Nil,
    Weapon,
    Armor
}
