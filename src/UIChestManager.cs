/*
 * Lists a chest's stacks in a grid and lets the player take them one stack at a time.
 * RefreshChestNode stores the chest, grows or shrinks the list of cells to match infoList and
 * writes each entry into the cell with its index. ChestItemPressed reads that index back, moves
 * the stack to the bag, removes the entry and refreshes. CloseChestBtnPressed hides the node and
 * sends the remaining list. RefreshChestNode has to run before a press or a close, since both read
 * curChestInfo.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The open chest's contents. Taking an item moves its whole stack to the bag; closing sends what is
/// left to everyone with JBRPC.CloseChest.
/// </summary>
public class UIChestManager : MonoBehaviour
{
    public static UIChestManager mInstance;

    public GameObject chestNode;
    public GameObject chestGrid;
    public GameObject itemPrefab;

    private ChestInfo curChestInfo;

    /// <summary>
    /// Cells are kept across refreshes and reused, so cell i always shows infoList entry i.
    /// </summary>
    private List<GameObject> chestItemObjList = new List<GameObject>();

    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
    }

    void OnDestroy()
    {
        if (mInstance != null)
        {
            mInstance = null;
        }
    }

    public void RefreshChestNode(ChestInfo chestInfo)
    {
        curChestInfo = chestInfo;
        // An emptied chest comes back from the network with no list.
        if (curChestInfo.infoList == null)
        {
            curChestInfo.infoList = new List<ChestItemInfo>();
        }
        chestNode.SetActive(true);

        // One cell per item; cells left over from a fuller chest are removed.
        while (chestItemObjList.Count < curChestInfo.infoList.Count)
        {
            GameObject tmpObj = Instantiate(itemPrefab);
            tmpObj.transform.SetParent(chestGrid.transform);
            tmpObj.transform.localScale = Vector3.one;
            // The listener passes the cell, not a fixed index, so a reused cell reports whatever
            // index the last ReadItemData gave it.
            tmpObj.GetComponent<ItemPrefab>().btn.onClick.AddListener(() => ChestItemPressed(tmpObj));
            chestItemObjList.Add(tmpObj);
        }
        while (chestItemObjList.Count > curChestInfo.infoList.Count)
        {
            // Cells are removed from the end, so those left keep their positions 0 to n-1.
            Destroy(chestItemObjList[chestItemObjList.Count - 1]);
            chestItemObjList.RemoveAt(chestItemObjList.Count - 1);
        }

        for (int i = 0; i < chestItemObjList.Count; i++)
        {
            ItemData data = new ItemData();
            data.tag = curChestInfo.infoList[i].tag;
            data.name = curChestInfo.infoList[i].name;
            data.num = curChestInfo.infoList[i].num;
            // Example: with three stacks, taking stack 1 leaves two entries. The last cell is
            // destroyed, and cell 1 now shows the former stack 2 with index 1.
            chestItemObjList[i].GetComponent<ItemPrefab>().ReadItemData(i, data, true);
        }
    }

    public void ChestItemPressed(GameObject sender)
    {
        int index = sender.GetComponent<ItemPrefab>().index;
        ChestItemInfo info = curChestInfo.infoList[index];

        UserdataController.AddBagItemNum(info.tag, info.num);
        // Later entries shift down by one here, and the refresh below renumbers the cells to
        // match.
        curChestInfo.infoList.RemoveAt(index);

        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.getProp);
        UIMessageManager.mInstance.PopOneMessage(info.name + " + " + info.num, UIMessageManager.mInstance.popParentChest);

        RefreshChestNode(curChestInfo);
    }

    public void CloseChestBtnPressed()
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        chestNode.SetActive(false);
        // After a refresh the list sent is never null, though it may be empty.
        JBRPC.mInstance.CloseChest(curChestInfo);
    }
}
