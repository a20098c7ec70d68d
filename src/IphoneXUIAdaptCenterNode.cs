/*
 * Holds a public scale factor that defaults to 1, and its Start does nothing.
 */
using UnityEngine;

public class IphoneXUIAdaptCenterNode : MonoBehaviour
{

    public float scaleSize = 1.0f;

    void Start()
    {

    }
}
