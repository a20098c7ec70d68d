using UnityEngine;

/// <summary>
/// Moves the local player's CharacterController: walking along inputMoveDirection at maxSpeed,
/// gravity, jumps and ladder climbs. lastFallTime is when the current fall began (the character
/// stands, climbs or rises until then); landing after a fall longer than safeFallTime hurts,
/// fallDamagePerSecond for each second beyond it, unless CalFallDamage is off.
/// </summary>
public class CharacterMotorCS : MonoBehaviour
{
    public bool grounded = true;
    public bool CalFallDamage = true;
    public float lastFallTime;

    public Vector3 inputMoveDirection = Vector3.zero;
    public bool inputJump = false;
    public bool climbing = false;

    public float maxSpeed = 5f;
    public float gravity = 20f;
    public float jumpSpeed = 8f;
    public float climbSpeed = 3f;
    public float safeFallTime = 1f;
    public float fallDamagePerSecond = 100f;

    private CharacterController controller;
    private float verticalSpeed;

    void Awake()
    {
        controller = GetComponent<CharacterController>();
    }

    void Update()
    {
        if (climbing)
            verticalSpeed = Vector3.Dot(inputMoveDirection, transform.forward) * climbSpeed;
        else if (grounded && inputJump)
            verticalSpeed = jumpSpeed;
        else
            verticalSpeed -= gravity * Time.deltaTime;
        inputJump = false;

        if (grounded || climbing || verticalSpeed > 0)
            lastFallTime = Time.time;

        controller.Move((inputMoveDirection * maxSpeed + Vector3.up * verticalSpeed) * Time.deltaTime);

        bool wasGrounded = grounded;
        grounded = controller.isGrounded;
        if (grounded)
        {
            if (!wasGrounded && CalFallDamage)
                FallDamage(Time.time - lastFallTime);
            verticalSpeed = 0;
        }
    }

    /// <summary>
    /// Reaches JBPlayerLogic as any other hit does; the empty attacker name marks no killer.
    /// </summary>
    void FallDamage(float fallTime)
    {
        if (fallTime <= safeFallTime) return;
        JBDamageEventArgs args = new JBDamageEventArgs();
        args.name = string.Empty;
        args.damage = (int)((fallTime - safeFallTime) * fallDamagePerSecond);
        NotificationCenter.GetInstance().PostNotification("BeDamaged", this, args);
    }
}
