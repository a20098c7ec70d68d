using UnityEngine;

/// <summary>
/// The third-person camera: eases toward distance behind and height above its target, looking the
/// way it already looks. With no target (first person) it leaves the camera alone.
/// </summary>
public class MobileSmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 4f;
    public float height = 1.5f;
    public float damping = 5f;

    void LateUpdate()
    {
        if (target == null)
            return;
        Vector3 wantedPosition = target.position + Vector3.up * height - transform.forward * distance;
        transform.position = Vector3.Lerp(transform.position, wantedPosition, damping * Time.deltaTime);
    }
}
