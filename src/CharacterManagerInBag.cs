/*
 * Shows the player model and held item on the bag screen. Awake publishes the instance through the
 * static mInstance and OnDestroy clears it. Start draws the equipped skin, armor and weapon, and
 * other code can call RefreshCharacter later.
 */
using UnityEngine;
using ObveVo;

public class CharacterManagerInBag : MonoBehaviour
{

    public static CharacterManagerInBag mInstance = null;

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
        this.RefreshCharacter(GameDataKit.GetCurEquipSkin(),
                              GameDataKit.GetCurArmorName(),
                              GameDataKit.GetCurWeaponName());
    }

    public void RefreshCharacter(string skin, string armor, string item)
    {
        // An empty skin leaves the player renderer as it was, but the item is rendered again in
        // either case.
        if (skin != string.Empty)
        {
            this.pRenderer.InitStorePlayer(skin, armor);
        }
        this.iRenderer.RenderItemForStorePlayer(ToolClass.SantaItemName(item));
    }
}
