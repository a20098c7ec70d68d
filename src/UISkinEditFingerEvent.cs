/*
 * Turns this object about its Y axis as a finger drags sideways, using FingerGestures events. The
 * handlers are subscribed only while the object is enabled. Drag-begin stores the finger position,
 * and each drag move turns the object by half the horizontal change since the last stored
 * position, then stores the new one. The other handlers are empty. GetWorldPos maps a screen point
 * to a world point at this object's depth from the main camera.
 */
using UnityEngine;

public class UISkinEditFingerEvent : MonoBehaviour
{

    /// <summary>
    /// Holds the last screen position seen during a drag, as the baseline for the next move.
    /// </summary>
    private Vector2 prePos;

    /// <summary>
    /// The events are static, so every subscription here is undone in OnDisable to stop callbacks
    /// reaching a disabled or destroyed object.
    /// </summary>
    void OnEnable()
    {
        // add finger gesture event handlers
        FingerGestures.OnFingerDown += OnFingerDown;
        FingerGestures.OnFingerUp += OnFingerUp;

        FingerGestures.OnFingerDragBegin += OnFingerDragBegin;
        FingerGestures.OnFingerDragEnd += OnFingerDragEnd;
        FingerGestures.OnFingerDragMove += OnFingerDragMove;

        FingerGestures.OnFingerSwipe += OnFingerSwipe;
        FingerGestures.OnFingerTap += OnFingerTap;

        FingerGestures.OnFingerStationaryBegin += OnFingerStationaryBegin;
        FingerGestures.OnFingerStationary += OnFingerStationary;
        FingerGestures.OnFingerStationaryEnd += OnFingerStationaryEnd;
        FingerGestures.OnFingerLongPress += OnFingerLongPress;
    }

    void OnDisable()
    {
        // remove finger gesture event handlers
        FingerGestures.OnFingerDown -= OnFingerDown;
        FingerGestures.OnFingerUp -= OnFingerUp;

        FingerGestures.OnFingerDragBegin -= OnFingerDragBegin;
        FingerGestures.OnFingerDragEnd -= OnFingerDragEnd;
        FingerGestures.OnFingerDragMove -= OnFingerDragMove;

        FingerGestures.OnFingerSwipe -= OnFingerSwipe;
        FingerGestures.OnFingerTap -= OnFingerTap;

        FingerGestures.OnFingerStationaryBegin -= OnFingerStationaryBegin;
        FingerGestures.OnFingerStationary -= OnFingerStationary;
        FingerGestures.OnFingerStationaryEnd -= OnFingerStationaryEnd;
        FingerGestures.OnFingerLongPress -= OnFingerLongPress;
    }

    void OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
    }

    void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
    }

    void OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        // Resets the baseline so the first move measures from where the drag began.
        prePos = fingerPos;
    }

    void OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
    }

    void OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        // For example, moving from x=100 to x=140 adds -20 degrees of Y rotation, so a rightward
        // drag gives negative yaw.
        transform.eulerAngles += new Vector3(0, -(fingerPos.x - prePos.x)*0.5f, 0);
        prePos = fingerPos;
    }

    void OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
    }

    void OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {
    }

    void OnFingerStationaryBegin(int fingerIndex, Vector2 fingerPos)
    {
    }

    void OnFingerStationary(int fingerIndex, Vector2 fingerPos, float elapsedTime)
    {
    }

    void OnFingerStationaryEnd(int fingerIndex, Vector2 fingerPos, float elapsedTime)
    {
    }

    void OnFingerLongPress(int fingerIndex, Vector2 fingerPos)
    {
    }

    Vector3 GetWorldPos(Vector2 screenPos)
    {
        Camera cam = Camera.main;
        // The depth is the absolute z distance to the camera, which matches the object's depth
        // when the camera looks along Z.
        return cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y,
          Mathf.Abs(transform.position.z - cam.transform.position.z)));
    }
}
