/*
 * Clears the attack flag on this object's Animator when AttackOver is called.
 */
using UnityEngine;

public class NetWorkAnimationEvent : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
    public void AttackOver()
    {
        this.GetComponent<Animator>().SetBool("attack", false);
    }
}
