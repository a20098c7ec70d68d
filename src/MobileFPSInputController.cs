using UnityEngine;
using UnityEngine.EventSystems;
using ObveVo;

/// <summary>
/// The local player's touch controls: the HUD joystick walks, the attack button ("Button(Acttact)")
/// attacks, draws the bow or eats, by what is in hand, and the jump button ("Button(Jump)") jumps;
/// RENetworkCharacter binds the buttons. A dead player does none of it.
/// </summary>
public class MobileFPSInputController : MonoBehaviour
{
    // Movement speed attribute to world units a second: speed 100 walks 5 units a second.
    public float speedFactor = 0.05f;

    private CharacterMotorCS motor;
    private RENetworkCharacter character;
    private JoystickHide joystick;
    private bool attacking;

    void Awake()
    {
        motor = GetComponent<CharacterMotorCS>();
        character = GetComponent<RENetworkCharacter>();
    }

    void Start()
    {
        joystick = FindObjectOfType<JoystickHide>();
    }

    void Update()
    {
        if (character.m_PlayerState == REPlayerState.Dead)
        {
            motor.inputMoveDirection = Vector3.zero;
            return;
        }
        Vector2 input = GetJoystickInput();
        motor.maxSpeed = character.playerAttributes.speed * speedFactor;
        motor.inputMoveDirection = transform.TransformDirection(new Vector3(input.x, 0, input.y));
        character.UpdatePlayerState(GetState(input != Vector2.zero));
    }

    public void AttackStart(BaseEventData data)
    {
        if (character.m_PlayerState == REPlayerState.Dead) return;
        attacking = true;
        character.UpdatePlayerState(GetState(GetJoystickInput() != Vector2.zero));
        NotificationCenter.GetInstance().PostNotification("AttackStartEvent", this);
    }

    public void AttackEnd(BaseEventData data)
    {
        attacking = false;
        if (character.m_PlayerState == REPlayerState.Dead) return;
        character.UpdatePlayerState(GetState(GetJoystickInput() != Vector2.zero));
    }

    public void Jump(BaseEventData data)
    {
        if (character.m_PlayerState != REPlayerState.Dead)
            motor.inputJump = true;
    }

    /// <summary>
    /// Bread and meat are eaten, a bow (weapon tag Bow_n) is drawn, anything else, an empty hand
    /// too, strikes.
    /// </summary>
    private REPlayerState GetState(bool walking)
    {
        if (!attacking)
            return walking ? REPlayerState.Walk : REPlayerState.Idle;
        string weapon = character.playerAttributes.weapon;
        if (weapon == "Bread" || weapon == "Meat")
            return walking ? REPlayerState.WalkEat : REPlayerState.Eat;
        if (UserdataController.GetCurWeaponTag().Split('_')[0] == "Bow")
            return walking ? REPlayerState.WalkAttack_Bow : REPlayerState.IdleAttack_Bow;
        return walking ? REPlayerState.WalkAttack : REPlayerState.IdleAttack;
    }

    /// <summary>
    /// JoystickHide shows the knob while a finger is down on the left half of the screen and keeps
    /// it within 3 units of its background: the offset over 3 is the push, up to 1 each way.
    /// </summary>
    private Vector2 GetJoystickInput()
    {
        if (joystick == null || !joystick.Joystick.gameObject.activeSelf)
            return Vector2.zero;
        Vector3 offset = joystick.Joystick.position - joystick.BackGrounds.position;
        return new Vector2(offset.x, offset.y) / 3f;
    }
}
