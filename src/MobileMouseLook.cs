using UnityEngine;

/// <summary>
/// Looking around with a finger dragged on the right half of the screen (the left half is the
/// joystick's): sideways turns the player, up and down tilts the main camera within minimumY to
/// maximumY degrees.
/// </summary>
public class MobileMouseLook : MonoBehaviour
{
    public float sensitivityX = 0.3f;
    public float sensitivityY = 0.3f;
    public float minimumY = -60f;
    public float maximumY = 60f;

    private Transform cameraTransform;
    private float rotationY;
    private Vector2 lastPos;
    private bool dragging;

    void Awake()
    {
        cameraTransform = transform.Find("MainCamera");
    }

    void Update()
    {
        bool touching = false;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Vector2 pos = Input.GetTouch(i).position;
            if (pos.x <= Screen.width / 2)
                continue;
            touching = true;
            if (dragging && Input.GetTouch(i).phase != TouchPhase.Began)
            {
                Vector2 delta = pos - lastPos;
                transform.Rotate(0, delta.x * sensitivityX, 0);
                rotationY = Mathf.Clamp(rotationY + delta.y * sensitivityY, minimumY, maximumY);
                cameraTransform.localEulerAngles = new Vector3(-rotationY, 0, 0);
            }
            lastPos = pos;
            break;
        }
        dragging = touching;
    }
}
