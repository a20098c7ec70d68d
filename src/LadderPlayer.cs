using UnityEngine;

/// <summary>
/// Ladders: inside a trigger tagged "Ladder" the motor climbs instead of falling, the joystick
/// pushed forward going up and pulled back going down.
/// </summary>
public class LadderPlayer : MonoBehaviour
{
    private CharacterMotorCS motor;

    void Awake()
    {
        motor = GetComponent<CharacterMotorCS>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ladder"))
            motor.climbing = true;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Ladder"))
            motor.climbing = false;
    }
}
