/*
 * Shows the player model and held item on the skin editor screen. mInstance is set in Awake and
 * cleared in OnDestroy, and Start draws the equipped skin, armor and weapon.
 */
using UnityEngine;
using ObveVo;

public class CharacterManagerSkinEditor : MonoBehaviour
{

    public static CharacterManagerSkinEditor mInstance = null;

    public REPlayerRenderer pRenderer = null;
    public REItemRenderer iRenderer = null;

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }
	
    // Use this for initialization
    void Start()
    {
        this.RefreshCharacter(GameDataKit.GetCurEquipSkin(), GameDataKit.GetCurArmorName(), GameDataKit.GetCurWeaponName());
    }

    public void RefreshCharacter(string skin, string armor, string item)
    {
        // Unlike the bag screen, the skin is passed on even when it is empty.
        this.pRenderer.InitSkinEditorPlayer(skin, armor);
        this.iRenderer.RenderItemForStorePlayer(ToolClass.SantaItemName(item));
    }
}
