using UnityEngine;

/// <summary>
/// One handle of a door, on the object "HandleIn_N" (inside) or "HandleOut_N" (outside), tagged
/// "DoorHandle". Both handles of door N share its door; JBLocalGlobalInfo lists them by N - 1.
/// An inside handle must be fitted with a Handle item before it works.
/// </summary>
public class HandleItemManager : MonoBehaviour
{
    public bool handleActive = false;
    public bool doorOpen = false;
    public bool handleDown = false;

    // the handle's model, shown once fitted and turned down while the door is open
    public GameObject handleObj;
    // the door, turned about its hinge by doorOpenAngle when open
    public Transform door;
    public float doorOpenAngle = 90f;

    private Vector3 doorCloseEulerAngles;
    private Vector3 handleUpEulerAngles;

    void Awake()
    {
        doorCloseEulerAngles = door.localEulerAngles;
        handleUpEulerAngles = handleObj.transform.localEulerAngles;
    }

    void Start()
    {
        RefreshHandle();
    }

    /// <summary>
    /// Called for everyone with the state the handle had when it was used. An inside handle that is
    /// not fitted yet only gets fitted; any other use turns the handle and opens or closes the door.
    /// </summary>
    public void UpdateDoorItem(bool active, bool open, bool down, int index)
    {
        bool isHandleIn = JBLocalGlobalInfo.mInstance.handleInItemList[index] == gameObject;

        handleActive = true;
        if (isHandleIn && !active)
        {
            RefreshHandle();
            return;
        }

        handleDown = !down;
        SetDoorOpen(!open, index);
    }

    /// <summary>
    /// A late joiner's inside handle: active tells whether it is fitted, open whether the door is
    /// open.
    /// </summary>
    public void UpdateDoorItemForNewPlayer(bool active, bool open, int index)
    {
        handleActive = active;
        handleDown = open;
        SetDoorOpen(open, index);
    }

    // The door is shared, so the handle on its other side learns the new state too.
    private void SetDoorOpen(bool open, int index)
    {
        HandleItemManager otherHandle = (JBLocalGlobalInfo.mInstance.handleInItemList[index] == gameObject ? JBLocalGlobalInfo.mInstance.handleOutItemList[index] : JBLocalGlobalInfo.mInstance.handleInItemList[index]).GetComponent<HandleItemManager>();

        doorOpen = open;
        otherHandle.doorOpen = open;
        otherHandle.handleDown = handleDown;

        RefreshHandle();
        otherHandle.RefreshHandle();
    }

    public void RefreshHandle()
    {
        handleObj.SetActive(handleActive);
        handleObj.transform.localEulerAngles = handleDown ? handleUpEulerAngles + new Vector3(0f, 0f, -45f) : handleUpEulerAngles;
        door.localEulerAngles = doorOpen ? doorCloseEulerAngles + new Vector3(0f, doorOpenAngle, 0f) : doorCloseEulerAngles;
    }
}
