using UnityEngine;

/// <summary>
/// The props bar: a few slots filled from the bag or with weapons. The selected slot is what the
/// local player holds. An empty slot is an ItemData with no tag and num 0.
/// </summary>
public class UIPropsBarDirector : MonoBehaviour
{
    public static UIPropsBarDirector mInstance;

    // one cell per slot, and the logo that marks the selected one
    public ItemPrefab[] propBarItemArray;
    public GameObject[] propBarSelectLogoArray;

    public ItemData[] propBarDataArray;

    // -1 while no slot is selected
    public int curSelectIndex = -1;

    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }

        propBarDataArray = new ItemData[propBarItemArray.Length];
        for (int i = 0; i < propBarDataArray.Length; i++)
        {
            propBarDataArray[i] = new ItemData();
        }
    }

    void OnDestroy()
    {
        if (mInstance != null)
        {
            mInstance = null;
        }
    }

    void Start()
    {
        RefreshPropBar();
    }

    /// <summary>
    /// Choosing a slot holds its item. Choosing the selected slot again puts it away.
    /// </summary>
    public void PropBarItemPressed(int index)
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        if (index == curSelectIndex)
        {
            curSelectIndex = -1;
            JBRoomLogic.mInstance.UpdatePlayerAttributesAfterWeaponChanged(null);
        }
        else
        {
            curSelectIndex = index;
            JBRoomLogic.mInstance.UpdatePlayerAttributesAfterWeaponChanged(propBarDataArray[index]);
        }
        RefreshPropBar();
    }

    /// <summary>
    /// Uses up num of the item with this tag, from the held slot first. A slot that runs out is
    /// emptied, and the hand is emptied with it.
    /// </summary>
    public void SubItemByInfo(string tag, int num)
    {
        int index = -1;
        if (curSelectIndex != -1 && propBarDataArray[curSelectIndex].tag == tag)
        {
            index = curSelectIndex;
        }
        else
        {
            index = FindSlotByTag(tag);
        }

        if (index == -1)
        {
            return;
        }

        propBarDataArray[index].num -= num;
        if (propBarDataArray[index].num <= 0)
        {
            propBarDataArray[index] = new ItemData();
            if (index == curSelectIndex)
            {
                JBRoomLogic.mInstance.UpdatePlayerAttributesAfterWeaponChanged(null);
            }
        }
        RefreshPropBar();
    }

    /// <summary>
    /// The cop starts with Sword and Bow at the rank set in the bag, holding the sword.
    /// </summary>
    public void InitCopWeapon()
    {
        ClearSlot(0);
        ClearSlot(1);
        propBarDataArray[0] = GetWeaponItemData("Sword");
        propBarDataArray[1] = GetWeaponItemData("Bow");

        curSelectIndex = 0;
        JBRoomLogic.mInstance.UpdatePlayerAttributesAfterWeaponChanged(propBarDataArray[0]);
        RefreshPropBar();
    }

    /// <summary>
    /// The slot holding the same weapon (same tag before '_') takes the new rank; held, it is
    /// equipped again so the new damage applies.
    /// </summary>
    public void UpdatePropBarAfterWeaponUpgrade(HandbookData weaponData)
    {
        string baseTag = weaponData.tag.Split('_')[0];
        for (int i = 0; i < propBarDataArray.Length; i++)
        {
            if (propBarDataArray[i].isHandbook && propBarDataArray[i].tag.Split('_')[0] == baseTag)
            {
                propBarDataArray[i].tag = weaponData.tag;
                propBarDataArray[i].name = weaponData.name;
                if (i == curSelectIndex)
                {
                    JBRoomLogic.mInstance.UpdatePlayerAttributesAfterWeaponChanged(propBarDataArray[i]);
                }
            }
        }
        RefreshPropBar();
    }

    /// <summary>
    /// Puts the whole stack of a bag item into the selected slot and holds it. Returns false when no
    /// slot is selected; the caller then keeps the item in the bag.
    /// </summary>
    public bool UpdatePropBarByEquipBagItem(ItemData data)
    {
        if (curSelectIndex == -1 || data == null || data.num <= 0)
        {
            return false;
        }

        if (propBarDataArray[curSelectIndex].tag == data.tag)
        {
            propBarDataArray[curSelectIndex].num += data.num;
        }
        else
        {
            ClearSlot(curSelectIndex);
            propBarDataArray[curSelectIndex] = CopyItemData(data);
        }

        JBRoomLogic.mInstance.UpdatePlayerAttributesAfterWeaponChanged(propBarDataArray[curSelectIndex]);
        RefreshPropBar();
        return true;
    }

    /// <summary>
    /// A weapon equipped with a use card goes into the selected slot, or the first empty one, or the
    /// first slot, and is held.
    /// </summary>
    public void UpdatePropBarByEquipWeapon(ItemData data)
    {
        int index = curSelectIndex;
        if (index == -1)
        {
            index = FindSlotByTag(string.Empty);
        }
        if (index == -1)
        {
            index = 0;
        }

        ClearSlot(index);
        propBarDataArray[index] = CopyItemData(data);

        curSelectIndex = index;
        JBRoomLogic.mInstance.UpdatePlayerAttributesAfterWeaponChanged(propBarDataArray[index]);
        RefreshPropBar();

        UIMessageManager.mInstance.PopOneMessage(data.name + " be equipped!", UIMessageManager.mInstance.popParentBag);
    }

    /// <summary>
    /// A picked-up drop joins the slot that already holds that item, or else the first empty slot
    /// (held, if that slot is the selected one); with the bar full it goes to the bag.
    /// </summary>
    public void UpdatePropBarByGetDropPropItem(DropPropItemInfo info)
    {
        int index = FindSlotByTag(info.tag);
        if (index == -1)
        {
            index = FindSlotByTag(string.Empty);
        }
        if (index != -1)
        {
            propBarDataArray[index].tag = info.tag;
            propBarDataArray[index].name = info.name;
            propBarDataArray[index].num += info.num;
            if (index == curSelectIndex)
            {
                JBRoomLogic.mInstance.UpdatePlayerAttributesAfterWeaponChanged(propBarDataArray[index]);
            }
            RefreshPropBar();
        }
        else
        {
            UserdataController.AddBagItemNum(info.tag, info.num);
        }

        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.getProp);
        UIMessageManager.mInstance.PopOneMessage(info.name + " + " + info.num, UIMessageManager.mInstance.popParentPlay);
    }

    /// <summary>
    /// What leaves a slot goes back where it came from: a weapon can be equipped with a card again,
    /// a bag item returns to the bag.
    /// </summary>
    private void ClearSlot(int index)
    {
        ItemData old = propBarDataArray[index];
        if (old.num > 0)
        {
            if (old.isHandbook)
            {
                UIBagSystem.mInstance.ZeroWeaponData(old.tag.Split('_')[0]);
            }
            else
            {
                UserdataController.AddBagItemNum(old.tag, old.num);
            }
        }
        propBarDataArray[index] = new ItemData();
    }

    private int FindSlotByTag(string tag)
    {
        for (int i = 0; i < propBarDataArray.Length; i++)
        {
            if (propBarDataArray[i].tag == tag)
            {
                return i;
            }
        }
        return -1;
    }

    private ItemData GetWeaponItemData(string handbookTag)
    {
        ItemData data = new ItemData();
        data.tag = handbookTag + "_" + UIBagSystem.mInstance.weaponCurRankDic[handbookTag].ToString();
        data.name = GameDataKit.GetAllWeaponDataDictionary()[data.tag].name;
        data.num = 1;
        data.isHandbook = true;
        return data;
    }

    // The bag's ItemData objects are shared with the reader, so the bar keeps its own copy.
    private ItemData CopyItemData(ItemData data)
    {
        ItemData copy = new ItemData();
        copy.tag = data.tag;
        copy.name = data.name;
        copy.intro = data.intro;
        copy.num = data.num;
        copy.needBg = data.needBg;
        copy.isHandbook = data.isHandbook;
        return copy;
    }

    private void RefreshPropBar()
    {
        for (int i = 0; i < propBarItemArray.Length; i++)
        {
            propBarItemArray[i].ReadItemData(i, propBarDataArray[i], true);
            propBarSelectLogoArray[i].SetActive(i == curSelectIndex);
        }
    }
}
