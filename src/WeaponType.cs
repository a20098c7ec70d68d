/// <summary>
/// The weapon kinds, in the order of JBEnum.weaponName.
/// </summary>
public enum WeaponType
{
    Nil,
    Sword,
    Knife,
    Axe,
    Dagger,
    Bow
}
