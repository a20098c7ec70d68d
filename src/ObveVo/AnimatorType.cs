namespace ObveVo
{
    /// <summary>
    /// The kinds of clip REPlayerRenderer plays; each REPlayerState maps to one of them.
    /// </summary>
    public enum AnimatorType
    {
        IDLE,
        IDLE_ATTACK,
        IDLE_ATTACK_BOW,
        WALK,
        WALK_ATTACK,
        WALK_ATTACK_BOW,
        EAT,
        WALK_EAT,
        DEAD,
        SPECIAL_DANCE,
        SPECIAL_SITDOWN,
        SPECIAL_CROUCH,
        SPECIAL_HANDSUP,
        SPECIAL_HAPPY,
        SPECIAL_HUG,
    }
}
