using UnityEngine;

public class JBEnum : MonoBehaviour
{

    // Weapon name
    public static readonly string[] weaponName =
    {
        "nil",
        "sword",
        "knife",
        "axe",
        "dagger",
        "bow",
    };

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
