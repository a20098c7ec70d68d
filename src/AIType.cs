/// <summary>
/// Common animals (pig, chicken) only patrol and flee; active ones (wolf) also rush at players and
/// attack.
/// </summary>
public enum AIType
{
    Common,
    Active
}
