/*
 * On screens wider than 2:1, Awake collects UI objects by tag, and Start shifts each one once by
 * adding a fixed offset to its anchored position. Corner nodes move 50 units inward, and bottom
 * nodes move 21 units up. Start relies on Awake having filled the lists first.
 * FindGameObjectsWithTag returns only active objects, so tagged objects that are inactive during
 * Awake are never adjusted.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class IphoneXUIAdapt : MonoBehaviour
{
    private bool isNeedAdapt;

    /// <summary>
    /// Each list starts empty so that Start loops over nothing when no adaptation is needed.
    /// </summary>
    private List<GameObject> topLeftNodeObjList = new List<GameObject>();
    private List<GameObject> topRightNodeObjList = new List<GameObject>();
    private List<GameObject> bottomLeftNodeObjList = new List<GameObject>();
    private List<GameObject> bottomRightNodeObjList = new List<GameObject>();
    private List<GameObject> bottomNodeObjList = new List<GameObject>();

    void Awake()
    {
        // A notched screen is wider than 2:1 in landscape.
        isNeedAdapt = (float)Screen.width / Screen.height > 2f;
        // For example, 2436x1125 gives about 2.17 and adapts, while 1920x1080 gives about 1.78 and
        // is left alone.
        if (isNeedAdapt)
        {
            // Every tag used here must be defined in the project, or FindGameObjectsWithTag
            // throws.
            topLeftNodeObjList = GameObject.FindGameObjectsWithTag("UITopLeftNode").ToList();
            topRightNodeObjList = GameObject.FindGameObjectsWithTag("UITopRightNode").ToList();
            bottomLeftNodeObjList = GameObject.FindGameObjectsWithTag("UIBottomLeftNode").ToList();
            bottomRightNodeObjList = GameObject.FindGameObjectsWithTag("UIBottomRightNode").ToList();
            bottomNodeObjList = GameObject.FindGameObjectsWithTag("UIBottomNode").ToList();
        }
    }

    // Use this for initialization
    void Start()
    {
        foreach (var topLeftNodeObj in topLeftNodeObjList)
        {
            // The offset adds to the current position, and each tagged object needs a
            // RectTransform.
            topLeftNodeObj.GetComponent<RectTransform>().anchoredPosition += new Vector2(50, 0);
        }
        foreach (var topRightNodeObj in topRightNodeObjList)
        {
            topRightNodeObj.GetComponent<RectTransform>().anchoredPosition += new Vector2(-50, 0);
        }
        foreach (var bottomLeftNodeObj in bottomLeftNodeObjList)
        {
            // Bottom corners get both the inward horizontal shift and the 21-unit lift.
            bottomLeftNodeObj.GetComponent<RectTransform>().anchoredPosition += new Vector2(50, 21);
        }
        foreach (var bottomRightNodeObj in bottomRightNodeObjList)
        {
            bottomRightNodeObj.GetComponent<RectTransform>().anchoredPosition += new Vector2(-50, 21);
        }
        foreach (var bottomNodeObj in bottomNodeObjList)
        {
            bottomNodeObj.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, 21);
        }
    }
}
