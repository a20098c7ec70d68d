/*
 * Shows an on-screen joystick while a single touch stays on the left half of the screen and hides
 * it otherwise. A touch that begins there places both the knob and its background at the touch's
 * world position. Each later frame moves only the knob, keeping it within 3 world units of the
 * background. Update reads the StillTouch flag after touch handling has run, so visibility follows
 * the current frame's touch.
 */
using UnityEngine;

public class JoystickHide : MonoBehaviour
{
    public Transform Joystick;
    public Transform BackGrounds;
    /// <summary>
    /// Set only by left-half touch handling and cleared by Update each frame, so the joystick hides
    /// on the first frame without such a touch.
    /// </summary>
    bool StillTouch = false;
    int HalfWidth;
    private void Awake()
    {
        Joystick = GameObject.Find("Joystick").transform;
        BackGrounds = GameObject.Find("Backgrounds").transform;
    }
    private void Start()
    {
        Joystick.gameObject.SetActive(false);
        BackGrounds.gameObject.SetActive(false);

        HalfWidth = Screen.width / 2;
    }

    Vector2 LPos;
    Vector2 LOldPos;
    Vector2 RPos;
    Vector2 ROldPos;

    Vector2 MoveVector;

    private void Update()
    {
        // With zero or several touches nothing sets StillTouch, so the joystick hides that frame.
        if (Input.touchCount == 1)
        {
            OneTouchUpdate();
        }

        if (StillTouch)
        {
            StillTouch = false;
        }
        else
        {
            Joystick.gameObject.SetActive(false);
            BackGrounds.gameObject.SetActive(false);

        }
    }
    void OneTouchUpdate()
    {
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            // Placing the background before SetPos runs makes the knob start at its centre.
            SetOldPos(Input.GetTouch(0).position);
        }
        SetPos(Input.GetTouch(0).position);
        if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
        }
    }

    void SetOldPos(Vector2 Pos)
    {
        // Right-half touches only store positions, so they also leave the joystick hidden.
        if (Pos.x > HalfWidth)
        {
            ROldPos = Pos;
        }
        else
        {
            LOldPos = Pos;
            Vector2 WorldPos = Camera.main.ScreenToWorldPoint(Pos);
            Joystick.gameObject.SetActive(true);
            BackGrounds
                .gameObject.SetActive(true);
            StillTouch = true;
            Joystick.position = new Vector3(WorldPos.x,WorldPos.y, Joystick.position.z);
            BackGrounds.position = new Vector3(WorldPos.x, WorldPos.y, BackGrounds.position.z);
        }
        

    }
    void SetPos(Vector2 Pos)
    {
        if (Pos.x > HalfWidth)
        {
            RPos = Pos;
        }

        else
        {
            LPos = Pos;
            MoveVector = LPos - LOldPos;
            StillTouch = true;
            
            Vector3 WorldPos = Camera.main.ScreenToWorldPoint(Pos);
            // Squared distance over 9 means beyond radius 3: background (0,0), touch (6,8) gives
            // direction (0.6,0.8) and a knob at (1.8,2.4).
            if(Mathf.Pow(WorldPos.x-BackGrounds.position.x,2) + Mathf.Pow(WorldPos.y - BackGrounds.position.y,2) > 9f)
            {
                Vector2 Vec = new Vector2(WorldPos.x - BackGrounds.position.x, WorldPos.y - BackGrounds.position.y).normalized;
                Joystick.position = new Vector3(BackGrounds.position.x+Vec.x*3, BackGrounds.position.y+Vec.y*3, Joystick.position.z);

            }
            else
            {
                Joystick.position = new Vector3(WorldPos.x, WorldPos.y, Joystick.position.z);
            }
        }

    }

  
}
