/// <summary>
/// What an animal (NetWorkAIControl) is doing; synced by NetWorkAIProperty.
/// </summary>
public enum AIState
{
    Idle,
    Patrol,
    Flee,
    Rush,
    Attack,
    Dead
}
