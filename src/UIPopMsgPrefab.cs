using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message that UIMessageManager pops under a parent; it shows and then removes itself.
/// </summary>
public class UIPopMsgPrefab : MonoBehaviour
{
    public Text msgText;

    private const float popLiveTime = 1.5f;

    public void PopMsg(string content)
    {
        msgText.text = content;
        Destroy(gameObject, popLiveTime);
    }
}
