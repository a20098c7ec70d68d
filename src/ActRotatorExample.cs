using UnityEngine;
/// <summary>
/// 角色旋转脚本
/// </summary>
public class ActRotatorExample : UnityEngine.MonoBehaviour
{
    [UnityEngine.RangeAttribute(1.0f, 100f)]
    public float speed = 5f;

    // Update is called once per frame
    void Update()
    {
        // Rotates about Y at speed degrees per second, independent of frame rate.
        transform.Rotate(0, this.speed * Time.deltaTime, 0);
    }
}
