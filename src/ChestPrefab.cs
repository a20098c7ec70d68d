using UnityEngine;

public class ChestPrefab : Photon.MonoBehaviour
{
    public int index;
    public GameObject chestLid;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Stores the opened index and raises the Animator bool "open". CloseChest clears the bool but
    /// keeps the index.
    /// </summary>
    public void OpenChest(int indexArg)
    {
        index = indexArg;
        chestLid.GetComponent<Animator>().SetBool("open", true);
    }

    public void CloseChest()
    {
        chestLid.GetComponent<Animator>().SetBool("open", false);
    }
}
