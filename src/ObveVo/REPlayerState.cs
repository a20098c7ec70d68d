namespace ObveVo
{
    /// <summary>
    /// What a character is doing; synced to the other players and shown by REPlayerRenderer.
    /// </summary>
    public enum REPlayerState
    {
        Idle,
        Walk,
        IdleAttack,
        WalkAttack,
        IdleAttack_Bow,
        WalkAttack_Bow,
        Eat,
        WalkEat,
        Dead,
        Special_Dance,
        Special_SitDown,
        Special_Crouch,
        Special_HandsUp,
        Special_Happy,
        Special_Hug,
    }
}
