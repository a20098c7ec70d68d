/*
 * Drives the in-game bag panel. It has a weapon and armor handbook area with a character preview
 * and rank row, bag and warehouse item grids, a four-slot synthesize area, and a popup that spends
 * use cards to equip a weapon or armor. Start builds fixed pools of prefab slots once, and most
 * later changes rewrite those slots from GameDataKit and UserdataController data. Pressing a slot
 * stores a selection in private fields (curHandbookData, curHandBookTag, curSynItemToggleIndex,
 * curCardUseItemData), and the matching button handler reads that field later, so the press has to
 * come first. Materials put into synthesize slots are deducted from user data at once; they are
 * returned when taken out or when the sub-tab changes, and are kept when synthesizing. Weapon and
 * armor ranks are stored per base handbook tag, and a ranked variant's tag is the base tag plus
 * "_" plus the rank, for example base "A" at rank 2 gives "A_2".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UIBagSystem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while it is still null, and cleared in OnDestroy.
    /// </summary>
    public static UIBagSystem mInstance;

    /// <summary>
    /// HideInInspector together with SerializeField keeps the reference serialized but hides it in
    /// the Inspector, so it has to already be stored in the scene or prefab data.
    /// </summary>
    [HideInInspector][SerializeField] public GameObject bagNode;
    public GameObject goodsNode;
    public GameObject equipNode;
    public GameObject synthesizeNode;
    public GameObject weaponGrid;
    public GameObject armorGrid;
    public GameObject capeGrid;
    public GameObject petGrid;
    public GameObject bagGrid;
    public GameObject warehouseGrid;
    public GameObject syntheBagGrid;
    public GameObject syntheWarehouseGrid;
    public GameObject handbookGrid;
    public Toggle synthesizeToggle;

    //Equip area
    public GameObject weaponScrollView;
    public GameObject armorScrollView;
    public GameObject capeScrollView;
    public GameObject petScrollView;
    public Text pieceInstructionText;
    public Button enableBtn;
    public Button equipBtn;
    public Button upgradeBtn;
    /// <summary>
    /// These four arrays are indexed by rank 0 to 3 in RefreashHandbookRankToggle. That loop runs
    /// over handbookRankLogo.Length, so the equip-logo, title and toggle arrays must be at least as
    /// long.
    /// </summary>
    public Image[] handbookRankLogo = new Image[4];
    public Image[] handbookRankEquipLogo = new Image[4];
    public Text[] handbookRankTitle = new Text[4];
    public Toggle[] handbookRankToggle = new Toggle[4];
    public GameObject handbookRankToggleNode;


    //bag area
    public Text goodsInstructionText;

    //synthe area;
    public GameObject syntheBagScrollView;
    public GameObject handbookScrollView;
    public Toggle syntheHandbookToggle;
    public GameObject itemPrefab;

    #region Equip area
    /// <summary>
    /// The handbook slot picked last through HandbookItemPressed. It stays null until the first
    /// press, and the enable, upgrade and gem-upgrade handlers read it without a null check, so a
    /// slot must be pressed before those buttons are shown.
    /// </summary>
    private HandbookData curHandbookData;
    private GameObject curHandbookObj;
    private int curHandbookIndex;

    private int onIndex;
    private int offIndex;
    private int isDouble;
    /// <summary>
    /// Names sent to CharacterManagerInBag for the preview character. They can differ from the gear
    /// really equipped until RecoverBtnPressed reloads them from GameDataKit.
    /// </summary>
    private string curSkinName = string.Empty;
    private string curArmorName = string.Empty;
    private string curWeaponName = string.Empty;

    /// <summary>
    /// Base tag and kind ("Weapon" or "Armor") of the previewed piece. An empty tag makes
    /// RefreashHandbookRankToggle hide the rank row, and PopCurHandbookCardUseNode builds its
    /// single entry from this tag.
    /// </summary>
    private string curHandBookTag = string.Empty;
    private string curHandBookType = string.Empty;
    #endregion

    #region Synthesize area
    public Button synthesizeBtn;
    public Text resultNameText;
    public Image resultImage;

    //card use area
    public GameObject cardUseNode;
    /// <summary>
    /// Set when a popup entry's toggle turns on, and cleared when the popup opens and after a
    /// successful use. CardUseBtnPressed refuses to act while it is null.
    /// </summary>
    private ItemData curCardUseItemData;
    public GameObject cardUseGrid;
    public ToggleGroup cardUseToggleGroup;
    public GameObject cardUseItemPrefab;
    public Text cardUseText;
    /// <summary>
    /// Each counter goes up by one per use card spent in CardUseBtnPressed. Every path that opens
    /// the popup first checks that the counter is below 2.
    /// </summary>
    private int weaponCardUseTimes;
    private int armorCardUseTimes;
    /// <summary>
    /// Records whether the card about to be spent comes from the warehouse (true) or the bag
    /// (false). It is set right after the popup opens and is read in CardUseBtnPressed to pick
    /// which store to deduct from.
    /// </summary>
    private bool isWarehouseForWeaponArmorCard;
    #endregion

    public GameObject mapThumbnailTipNode;

    private int weaponNum = 10;
    private int armorNum = 10;
    private int capeNum = 10;
    private int petNum = 10;
    private int bagNum = 10;
    private int warehouseNum = 10;
    private int syntheBagNum = 10;
    private int syntheWarehouseNum = 10;
    private int handbookNum = 10;

    //all weaponAndArmor handbookData
    private List<HandbookData> allHandbookDataList = new List<HandbookData>();
    /// <summary>
    /// Filled by GetHandbookData, and replaced with new list objects each time it runs.
    /// </summary>
    private List<HandbookData> weaponHandbookDataList = new List<HandbookData>();
    private List<HandbookData> armorHandbookDataList = new List<HandbookData>();
    private List<GameObject> weaponHandbookObjectList = new List<GameObject>();
    private List<GameObject> armorHandbookObjectList = new List<GameObject>();

    //weaponAndArmorHandbookData dictionary
    private Dictionary<string, HandbookData> allHandbookDataDictionary = new Dictionary<string, HandbookData>();

    /// <summary>
    /// Only handbook pieces the user has enabled, keyed by base tag. PopCardUseNode offers entries
    /// from these dictionaries alone.
    /// </summary>
    private Dictionary<string, HandbookData> weaponHandbookEnabledDataDic = new Dictionary<string, HandbookData>();
    private Dictionary<string, HandbookData> armorHandbookEnabledDataDic = new Dictionary<string, HandbookData>();
    
    //current upgrade Rank of weaponAndArmor
    public Dictionary<string, int> weaponCurRankDic = new Dictionary<string, int>();
    /// <summary>
    /// Current rank (0 to 3) per base tag. GetHandbookData adds a tag at 0 only if it is missing,
    /// so ranks earned through upgrades survive repeated reloads. The upgrade button is shown only
    /// while the rank is below 3.
    /// </summary>
    public Dictionary<string, int> armorCurRankDic = new Dictionary<string, int>();

    //bag itemList from userdata
    private List<ItemData> curBagItemDataList = new List<ItemData>();
    /// <summary>
    /// The bag list is replaced on every bag refresh. The synthesize bag grid reloads the same
    /// list, so both grids show identical contents.
    /// </summary>
    public List<ItemData> curWarehouseItemDataList = new List<ItemData>();
    //bag itemObjectList instantiated by the itemdataList
    private List<GameObject> bagItemObjectList = new List<GameObject>();
    /// <summary>
    /// Pools of slot objects created once at start. Refresh methods rewrite the data on each slot
    /// instead of creating new ones.
    /// </summary>
    private List<GameObject> warehouseItemObjectList = new List<GameObject>();

    //synthesize bag itemObject list
    private List<GameObject> synBagItemObjectList = new List<GameObject>();
    private List<GameObject> synWarehouseItemObjectList = new List<GameObject>();
    private List<GameObject> synHandbookObjectList = new List<GameObject>();

    /// <summary>
    /// Owned weapon and armor pieces (count above zero), keyed by tag. It is refilled while the
    /// equip grids are refreshed and then shown in the synthesize handbook grid. A tag appearing
    /// twice in one refill would make Dictionary.Add throw, which is why callers clear it first.
    /// </summary>
    private Dictionary<string, HandbookData> curOwnHandbookDataDic = new Dictionary<string, HandbookData>();
    
    /// <summary>
    /// The four synthesize input slots. curSynItemToggleIndex is the selected slot from 0 to 3, or
    /// -1 when none is selected; clicks on materials are ignored while it is -1.
    /// </summary>
    public GameObject[] synItemToggleArray = new GameObject[4];
    private int curSynItemToggleIndex = -1;
    private int preSynItemToggleIndex = -1;
    private string preSynItemTag = string.Empty;
    private string preSynItemName = string.Empty;
    /// <summary>
    /// Outcome of the last CheckItemSynthesizeResult call, or null when there is no recipe match or
    /// the random roll failed. SynthesizeBtnPressed grants this stored value and does not roll
    /// again.
    /// </summary>
    private ItemData synthesizeResultData = new ItemData();

    public List<GameObject> cardUseItemObjList = new List<GameObject>();

    /// <summary>
    /// Base tags equipped through use cards. Several weapons can be in use at once but only one
    /// armor. Pieces in use are left out of the popup and hide the equip button.
    /// </summary>
    private List<string> usingWeaponList = new List<string>();
    private string usingArmorTag = string.Empty;

    /// <summary>
    /// Tells CardUseBtnPressed which card kind the open popup is for. It is written by both popup
    /// builders.
    /// </summary>
    private bool isWeaponCard = true;
    private static Dictionary<string, int> hu;

    private void Awake()
    {
        // Only the first instance to wake claims the static reference.
        if(mInstance == null)
        {
            mInstance = this;
        }
    }

    private void OnDestroy()
    {
        // Clears the static reference when this component is destroyed so the destroyed object is
        // no longer reached through it.
        if(mInstance != null)
        {
            mInstance = null;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Builds every grid and sets the preview names on the first frame this component is
        // enabled.
        InitUI();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #region BaseUI Functions
    /// <summary>
    /// The order matters. InitEquipNode fills the rank dictionaries and curOwnHandbookDataDic,
    /// which InitSynthesizeNode reads to fill the synthesize handbook grid. The synthesize bag
    /// slots also exist before InitBagNode, whose bag refresh rewrites them too.
    /// </summary>
    private void InitUI()
    {
        InitEquipNode();
        InitSynthesizeNode();
        InitBagNode();
    }

    public void OnBagOpenBtnPressed()
    {
        // Opening reloads the bag and both handbook areas so counts changed while the panel was
        // closed appear. The warehouse grid is not refreshed here.
        UIGameManager.mInstance.OpenBagAdMobMove();
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        bagNode.SetActive(true);
        RefreshBagItemObjectList();
        RefreshAllHandbookObjectList();
    }

    public void OnBagCloseBtnPressed()
    {
        UIGameManager.mInstance.CloseBagAdMobMove();
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        bagNode.SetActive(false);
    }

    /// <summary>
    /// Chooses the page by the toggle's GameObject name, so the names must match these strings
    /// exactly; any other name changes nothing. Only the toggle turning on does anything, so the
    /// one switching off in the same change is ignored.
    /// </summary>
    public void OnTabToggleValueChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
            switch (toggle.gameObject.name)
            {
                case "Toggle(Equip)":
                    goodsNode.SetActive(false);
                    equipNode.SetActive(true);
                    synthesizeNode.SetActive(false);
                    break;

                case "Toggle(Goods)":
                    goodsNode.SetActive(true);
                    equipNode.SetActive(false);
                    synthesizeNode.SetActive(false);
                    break;

                case "Toggle(Synthesize)":
                    goodsNode.SetActive(false);
                    equipNode.SetActive(false);
                    synthesizeNode.SetActive(true);
                    break;

                default:
                    break;
            }
        }
    }

    public void RecoverBtnPressed()
    {
        // Ends the preview: clearing the tag hides the rank row, and the character is redrawn with
        // the equipped skin, armor and weapon.
        curHandBookTag = string.Empty;
        curHandBookType = string.Empty;
        if (handbookRankToggleNode.activeSelf)
        {
            handbookRankToggleNode.SetActive(false);
        }
        RefreshPlayerInBag(GameDataKit.GetCurEquipSkin(), GameDataKit.GetCurArmorName(), GameDataKit.GetCurWeaponName());
    }

    public void RefreshPlayerInBag(string skinArg, string armorArg, string weaponArg)
    {
        // On the cop team the given skin is replaced by "Skin_Cop"; armor and weapon are passed on
        // unchanged.
        if (JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.cop)
        {
            curSkinName = "Skin_Cop";

        }
        else
        {
            curSkinName = skinArg;
        }

        curArmorName = armorArg;
        curWeaponName = weaponArg;
        CharacterManagerInBag.mInstance.RefreshCharacter(curSkinName, curArmorName, curWeaponName);
    }

    /// <summary>
    /// Fills the rank row for the previewed piece. For each rank i it builds the variant tag base +
    /// "_" + i, so base "A" gives "A_0" to "A_3". It looks up that variant's name and loads its
    /// sprite from Resources under "Images/Item/", and shows the equipped marker on the rank whose
    /// tag matches the equipped weapon or armor. The dictionary indexers throw KeyNotFoundException
    /// if a variant tag or base tag is missing.
    /// </summary>
    private void RefreashHandbookRankToggle()
    {
        if (curHandBookTag == string.Empty)
        {
            if (handbookRankToggleNode.activeSelf)
            {
                handbookRankToggleNode.SetActive(false);
            }
        }
        else
        {
            if (!handbookRankToggleNode.activeSelf)
            {
                handbookRankToggleNode.SetActive(true);
            }
            string pickedName = string.Empty;
            int curRank = -1;
            for (int i = 0; i < handbookRankLogo.Length; i++)
            {
                switch (curHandBookType)
                {
                    case "Weapon":
                        string weaponTag = curHandBookTag + "_" + i.ToString();
                        pickedName = GameDataKit.GetAllWeaponDataDictionary()[weaponTag].name;
                        curRank = weaponCurRankDic[curHandBookTag];
                        //change the current equip weapon;
                        if (UserdataController.GetCurWeaponTag() == weaponTag)
                        {
                            handbookRankEquipLogo[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            handbookRankEquipLogo[i].gameObject.SetActive(false);
                        }
                        break;
                    case "Armor":
                        string armorTag = curHandBookTag + "_" + i.ToString();
                        pickedName = GameDataKit.GetAllArmorDataDictionary()[armorTag].name;
                        curRank = armorCurRankDic[curHandBookTag];
                        //change the current equip armor;
                        if (UserdataController.GetCurArmorTag() == armorTag)
                        {
                            handbookRankEquipLogo[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            handbookRankEquipLogo[i].gameObject.SetActive(false);
                        }
                        break;
                    default:
                        break;
                }
                handbookRankLogo[i].sprite = Resources.Load("Images/Item/" + ToolClass.SantaItemName(pickedName), typeof(Sprite)) as Sprite;

                // For an enabled piece, the title of the current rank turns green and its toggle
                // turns on, while the other titles turn white. For a piece not yet enabled, rank 0
                // is selected and every title stays white.
                if (UserdataController.GetHandbookEnabled(curHandBookTag))
                {
                    if (i == curRank)
                    {
                        handbookRankTitle[i].color = Color.green;
                        handbookRankToggle[i].isOn = true;
                    }
                    else
                    {
                        handbookRankTitle[i].color = Color.white;
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        handbookRankToggle[i].isOn = true;
                    }
                    handbookRankTitle[i].color = Color.white;
                }
            }
        }
    }

    public void HandbookRankToggleValueChanged(Toggle toggle)
    {
        // The toggle name's suffix after the first "_" is one-based, so a toggle ending in "_3"
        // maps to index 2 and variant tag base + "_2". int.Parse throws if that suffix is not a
        // number.
        int index = int.Parse(toggle.name.Split('_')[1]) - 1;
        if (toggle.isOn)
        {
            UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
            // Changes only the previewed weapon or armor name. Nothing equipped and no stored rank
            // is changed here.
            switch (curHandBookType)
            {
                case "Weapon":
                    string weaponTag = curHandBookTag + "_" + index.ToString();
                    curWeaponName = GameDataKit.GetAllWeaponDataDictionary()[weaponTag].name;
                    break;
                case "Armor":
                    string armorTag = curHandBookTag + "_" + index.ToString();
                    curArmorName = GameDataKit.GetAllArmorDataDictionary()[armorTag].name;
                    break;
                default:
                    break;
            }
            RefreshPlayerInBag(curSkinName, curArmorName, curWeaponName);
        }
    }
    #endregion

    #region Equip area

    void InitEquipNode()
    {
        // The action buttons and the description stay hidden until a handbook slot is pressed.
        enableBtn.gameObject.SetActive(false);
        equipBtn.gameObject.SetActive(false);
        upgradeBtn.gameObject.SetActive(false);
        pieceInstructionText.text = string.Empty;

        // Data has to be loaded before the slots are built, because
        // InstantiateAllHandbookObjectList reads the weapon and armor lists that GetHandbookData
        // sets.
        GetHandbookData();
        InstantiateAllHandbookObjectList();

        curSkinName = GameDataKit.GetCurEquipSkin();
        curArmorName = GameDataKit.GetCurArmorName();
        curWeaponName = GameDataKit.GetCurWeaponName();
    }

    public void OnEquipTabToggleValueChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
            // Same name-based switching as the main tabs: exactly one of the four scroll views is
            // left active.
            switch (toggle.gameObject.name)
            {
                case "Toggle(Weapon)":
                    weaponScrollView.SetActive(true);
                    armorScrollView.SetActive(false);
                    capeScrollView.SetActive(false);
                    petScrollView.SetActive(false);
                    break;
                case "Toggle(Armor)":
                    weaponScrollView.SetActive(false);
                    armorScrollView.SetActive(true);
                    capeScrollView.SetActive(false);
                    petScrollView.SetActive(false);
                    break;
                case "Toggle(Cape)":
                    weaponScrollView.SetActive(false);
                    armorScrollView.SetActive(false);
                    capeScrollView.SetActive(true);
                    petScrollView.SetActive(false);
                    break;
                case "Toggle(Pet)":
                    weaponScrollView.SetActive(false);
                    armorScrollView.SetActive(false);
                    capeScrollView.SetActive(false);
                    petScrollView.SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }

    public void OnEnableBtnPressed()
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        // The isEnabled check stops the piece cost from being spent twice. Enabling deducts
        // synthesizeNum pieces, marks the tag enabled, and swaps the enable button for upgrade and
        // equip. It then reloads handbook data so the enabled dictionaries and grids include this
        // piece.
        if (!curHandbookData.isEnabled)
        {
            UserdataController.SubHandbookNum(curHandbookData.tag, curHandbookData.synthesizeNum);
            UserdataController.SetHandbookEnabled(curHandbookData.tag, true);
            curHandbookData.num = UserdataController.GetHandbookNum(curHandbookData.tag);
            enableBtn.gameObject.SetActive(false);
            upgradeBtn.gameObject.SetActive(true);
            equipBtn.gameObject.SetActive(true);
            GetHandbookData();
            RefreshAllHandbookObjectList();
            RefreashHandbookRankToggle();
        }
    }

    /// <summary>
    /// Decides by curHandBookType, which is set when a handbook slot is pressed, and opens the
    /// popup with only that piece. A card in the bag is preferred over one in the warehouse. When
    /// neither holds a card, a two-item quick purchase opens; when two cards of that kind are
    /// already used, a tip appears instead.
    /// </summary>
    public void EquipBtnPressed()
    {
        // The selected piece's kind decides, as for upgrading; the tab shown may be the other one.
        if (curHandBookType == "Weapon")
        {
            if (weaponCardUseTimes < 2)
            {
                if (UserdataController.GetBagItemNum("Weapon Use Card") > 0)
                {
                    PopCurHandbookCardUseNode(true);
                    isWarehouseForWeaponArmorCard = false;
                }
                else if (UserdataController.GetWarehouseItemNum("Weapon Use Card") > 0)
                {
                    PopCurHandbookCardUseNode(true);
                    isWarehouseForWeaponArmorCard = true;
                }
                else
                {
                    UIQuickPurchaseManager.mInstance.PopTwoItemQuickPurchaseNode("Sorry! You can't equip the weapon because of your lack of Weapon Use Card.", "Weapon Use Card *5", "Armor Use Card *5", "$ 0.99", "$ 0.99","Weapon Use Card","Armor Use Card");
                }
            }
            else
            {
                UIGameManager.mInstance.PopTipNode("Only twice chances for using Weapon Use Card in this round!");
            }
          
        }
        else if (curHandBookType == "Armor")
        {
            if (armorCardUseTimes < 2)
            {
                if (UserdataController.GetBagItemNum("Armor Use Card") > 0)
                {
                    PopCurHandbookCardUseNode(false);
                    isWarehouseForWeaponArmorCard = false;
                }
                else if (UserdataController.GetWarehouseItemNum("Armor Use Card") > 0)
                {
                    PopCurHandbookCardUseNode(false);
                    isWarehouseForWeaponArmorCard = true;
                }
                else
                {
                    UIQuickPurchaseManager.mInstance.PopTwoItemQuickPurchaseNode("Sorry! You can't equip the armor because of your lack of Armor Use Card.", "Weapon Use Card *5", "Armor Use Card *5", "$ 0.99", "$ 0.99","Weapon Use Card", "Armor Use Card");
                }
            }
            else
            {
                UIGameManager.mInstance.PopTipNode("Only twice chances for using Armor Use Cards in this round!");
            }
        }
    }

    public void OnSmeltBtnPressed()
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        // Setting Toggle.isOn raises the toggle's onValueChanged event, so this moves to the
        // synthesize page and its handbook sub-tab as if the user had clicked them.
        synthesizeToggle.isOn = true;
        syntheHandbookToggle.isOn = true;
    }

    public void OnUpgradeBtnPressed()
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        // The gem needed depends on the current rank: rank 0 needs Gem-Lv1, rank 1 needs Gem-Lv2,
        // and rank 2 needs Gem-Lv3 plus the master rune, otherwise the rune purchase opens. Rank 3
        // and above fall to default and do nothing, which matches the button being hidden at rank
        // 3. The confirm button of the general tip runs the upgrade with the chosen gem.
        if (curHandbookData.type == HandbookType.Weapon.ToString())
        {
            switch (weaponCurRankDic[curHandbookData.tag])
            {
                case 0:
                    UIGameManager.mInstance.PopGeneralTipNode("Cost a Gem-Lv1 to upgrade the weapon. Gems in bag cost priority.", "Upgrade");
                    UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() => UpgradeWeaponWithGem("Gem-Lv1"));
                    break;
                case 1:
                    UIGameManager.mInstance.PopGeneralTipNode("Cost a Gem-Lv2 to upgrade the weapon. Gems in bag cost priority.", "Upgrade");
                    UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() => UpgradeWeaponWithGem("Gem-Lv2"));
                    break;
                case 2:
                    if (UserdataController.GetRuneWeaponMasterEnabled())
                    {
                        UIGameManager.mInstance.PopGeneralTipNode("Cost a Gem-Lv3 to upgrade the weapon. Gems in bag cost priority.", "Upgrade");
                        UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() => UpgradeWeaponWithGem("Gem-Lv3"));
                    }
                    else
                    {
                        UIQuickPurchaseManager.mInstance.PopMasterQuickPurchaseNode("Rune-WeaponMaster");
                    }
                    break;
                default:
                    break;
            }
        }
        else if(curHandbookData.type == HandbookType.Armor.ToString())
        {
            switch (armorCurRankDic[curHandbookData.tag])
            {
                case 0:
                    UIGameManager.mInstance.PopGeneralTipNode("Cost a Gem-Lv1 to upgrade the armor. Gems in bag cost priority.", "Upgrade");
                    UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() => UpgradeArmorWithGem("Gem-Lv1"));
                    break;
                case 1:
                    UIGameManager.mInstance.PopGeneralTipNode("Cost a Gem-Lv2 to upgrade the armor. Gems in bag cost priority.", "Upgrade");
                    UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() => UpgradeArmorWithGem("Gem-Lv2"));
                    break;
                case 2:
                    if (UserdataController.GetRuneArmorMasterEnabled())
                    {
                        UIGameManager.mInstance.PopGeneralTipNode("Cost a Gem-Lv3 to upgrade the armor. Gems in bag cost priority.", "Upgrade");
                        UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() => UpgradeArmorWithGem("Gem-Lv3"));
                    }
                    else
                    {
                        UIQuickPurchaseManager.mInstance.PopMasterQuickPurchaseNode("Rune-ArmorMaster");
                    }
                    break;
                default:
                    break;
            }
        }
        
       
    }

    /// <summary>
    /// Spends one gem, trying the bag first and the warehouse second, and then raises the rank by
    /// one. For example, rank 1 becomes 2 and the new variant tag is base + "_2". A HandbookData
    /// for that variant, with num 1 and the other fields copied from the selection, is passed to
    /// the props bar. Only the grid the gem came from is refreshed, followed by the rank row.
    /// </summary>
    void UpgradeWeaponWithGem(string gemTag)
    {
        UIGameManager.mInstance.CloseGeneralTipNode();
        if (UserdataController.GetBagItemNum(gemTag) > 0)
        {
            UserdataController.SubBagItemNum(gemTag, 1);
            weaponCurRankDic[curHandbookData.tag] = weaponCurRankDic[curHandbookData.tag] + 1;
            HandbookData weaponData = new HandbookData();
            weaponData.tag = curHandbookData.tag + "_" + weaponCurRankDic[curHandbookData.tag].ToString();
            weaponData.name = GameDataKit.GetAllWeaponDataDictionary()[weaponData.tag].name;
            weaponData.num = 1;
            weaponData.synthesizeNum = curHandbookData.synthesizeNum;
            weaponData.intro = curHandbookData.intro;
            weaponData.isEnabled = curHandbookData.isEnabled;
            weaponData.isHandbook = curHandbookData.isHandbook;
            UIPropsBarDirector.mInstance.UpdatePropBarAfterWeaponUpgrade(weaponData);
            RefreshBagItemObjectList();
            RefreashHandbookRankToggle();
            UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.synthesizeSuccess);
            UIMessageManager.mInstance.PopOneMessage("Upgrade Success!", UIMessageManager.mInstance.popParentBag);
        }
        else if (UserdataController.GetWarehouseItemNum(gemTag) > 0)
        {
            UserdataController.SubWarehouseItemNum(gemTag, 1);
            weaponCurRankDic[curHandbookData.tag] = weaponCurRankDic[curHandbookData.tag] + 1;
            HandbookData weaponData = new HandbookData();
            weaponData.tag = curHandbookData.tag + "_" + weaponCurRankDic[curHandbookData.tag].ToString();
            weaponData.name = GameDataKit.GetAllWeaponDataDictionary()[weaponData.tag].name;
            weaponData.num = 1;
            weaponData.synthesizeNum = curHandbookData.synthesizeNum;
            weaponData.intro = curHandbookData.intro;
            weaponData.isEnabled = curHandbookData.isEnabled;
            weaponData.isHandbook = curHandbookData.isHandbook;
            UIPropsBarDirector.mInstance.UpdatePropBarAfterWeaponUpgrade(weaponData);
            RefreshWarehouseItemObjectList();
            RefreashHandbookRankToggle();
            UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.synthesizeSuccess);
            UIMessageManager.mInstance.PopOneMessage("Upgrade Success!", UIMessageManager.mInstance.popParentBag);
        }
        else
        {
            // When no gem is found, Gem-Lv3 gives only a shortage tip, while Gem-Lv1 and Gem-Lv2
            // open a quick purchase.
            if(gemTag == "Gem-Lv3")
            {
                UIGameManager.mInstance.PopTipNode(gemTag + " Lack!");
            }
            else
            {
                UIQuickPurchaseManager.mInstance.PopGemQuickPurchaseNode(gemTag);
            }
        }
    }

    /// <summary>
    /// Same gem order and rank step as the weapon upgrade. Player attributes are recalculated only
    /// when the equipped armor tag, cut at its first "_", equals this piece's base tag, so
    /// upgrading armor that is not worn changes only its stored rank.
    /// </summary>
    void UpgradeArmorWithGem(string gemTag)
    {
        UIGameManager.mInstance.CloseGeneralTipNode();
        if (UserdataController.GetBagItemNum(gemTag) > 0)
        {
            UserdataController.SubBagItemNum(gemTag, 1);
            armorCurRankDic[curHandbookData.tag] = armorCurRankDic[curHandbookData.tag] + 1;
            HandbookData armorData = new HandbookData();
            armorData.tag = curHandbookData.tag + "_" + armorCurRankDic[curHandbookData.tag].ToString();
            armorData.name = GameDataKit.GetAllArmorDataDictionary()[armorData.tag].name;
            armorData.num = 1;
            armorData.synthesizeNum = curHandbookData.synthesizeNum;
            armorData.intro = curHandbookData.intro;
            armorData.isEnabled = curHandbookData.isEnabled;
            armorData.isHandbook = curHandbookData.isHandbook;
            if(UserdataController.GetCurArmorTag().Split('_')[0] == curHandbookData.tag)
            {
                JBRoomLogic.mInstance.UpdatePlayerAttributesAfterArmorChanged(armorData);
            }
            RefreshBagItemObjectList();
            RefreashHandbookRankToggle();
            UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.synthesizeSuccess);
            UIMessageManager.mInstance.PopOneMessage("Upgrade Success!", UIMessageManager.mInstance.popParentBag);
        }
        else if (UserdataController.GetWarehouseItemNum(gemTag) > 0)
        {
            UserdataController.SubWarehouseItemNum(gemTag, 1);
            armorCurRankDic[curHandbookData.tag] = armorCurRankDic[curHandbookData.tag] + 1;
            HandbookData armorData = new HandbookData();
            armorData.tag = curHandbookData.tag + "_" + armorCurRankDic[curHandbookData.tag].ToString();
            armorData.name = GameDataKit.GetAllArmorDataDictionary()[armorData.tag].name;
            armorData.num = 1;
            armorData.synthesizeNum = curHandbookData.synthesizeNum;
            armorData.intro = curHandbookData.intro;
            armorData.isEnabled = curHandbookData.isEnabled;
            armorData.isHandbook = curHandbookData.isHandbook;
            if (UserdataController.GetCurArmorTag().Split('_')[0] == curHandbookData.tag)
            {
                JBRoomLogic.mInstance.UpdatePlayerAttributesAfterArmorChanged(armorData);
            }
            RefreshWarehouseItemObjectList();
            RefreashHandbookRankToggle();
            UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.synthesizeSuccess);
            UIMessageManager.mInstance.PopOneMessage("Upgrade Success!", UIMessageManager.mInstance.popParentBag);
        }
        else
        {
            if (gemTag == "Gem-Lv3")
            {
                UIGameManager.mInstance.PopTipNode(gemTag + " Lack!");
            }
            else
            {
                UIQuickPurchaseManager.mInstance.PopGemQuickPurchaseNode(gemTag);
            }
        }

    }

    public void OnSynthesizeTabToggleValueChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
            // The activeSelf checks keep a click on the tab already shown from clearing the slots.
            // Switching returns the materials of the mode being left: going to goods passes true,
            // sending pieces back to handbook counts, and going to the handbook passes false,
            // sending items back to the bag.
            switch (toggle.gameObject.name)
            {
                case "Toggle(SyntheGoods)":
                    if (!syntheBagScrollView.activeSelf)
                    {
                        syntheBagScrollView.SetActive(true);
                        handbookScrollView.SetActive(false);
                        ClearSynItemToggleArray(true);
                    }
                    break;
                case "Toggle(SyntheHandbook)":
                    if (!handbookScrollView.activeSelf)
                    {
                        syntheBagScrollView.SetActive(false);
                        handbookScrollView.SetActive(true);
                        ClearSynItemToggleArray(false);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public void OnSynthesizeBtnPressed()
    {
        // Only plays a sound; the synthesis itself happens in SynthesizeBtnPressed.
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
    }

    void GetHandbookData()
    {
        // HandbookType.Nil is used to fetch every handbook entry in one list. Dictionary.Add below
        // throws ArgumentException on a repeated tag, so tags in that list must be unique;
        // clearing first lets this method run many times.
        allHandbookDataList = GameDataKit.GetHandbookDataListByType(HandbookType.Nil);

        allHandbookDataDictionary.Clear();
        weaponHandbookEnabledDataDic.Clear();
        armorHandbookEnabledDataDic.Clear();
        
        for (int i = 0; i < allHandbookDataList.Count; i++)
        {
            allHandbookDataDictionary.Add(allHandbookDataList[i].tag, allHandbookDataList[i]);
            if (allHandbookDataList[i].type == "Weapon")
            {
                if (UserdataController.GetHandbookEnabled(allHandbookDataList[i].tag))
                {
                    weaponHandbookEnabledDataDic.Add(allHandbookDataList[i].tag, allHandbookDataList[i]);
                }
                if (!weaponCurRankDic.ContainsKey(allHandbookDataList[i].tag))
                {
                    weaponCurRankDic.Add(allHandbookDataList[i].tag, 0);
                }
            }
            else if (allHandbookDataList[i].type == "Armor")
            {
                if (UserdataController.GetHandbookEnabled(allHandbookDataList[i].tag))
                {
                    armorHandbookEnabledDataDic.Add(allHandbookDataList[i].tag, allHandbookDataList[i]);
                }
                if (!armorCurRankDic.ContainsKey(allHandbookDataList[i].tag))
                {
                    armorCurRankDic.Add(allHandbookDataList[i].tag, 0);
                }
            }
        }
        // The per-kind lists are fetched separately and are what the weapon and armor grids read.
        weaponHandbookDataList = GameDataKit.GetHandbookDataListByType(HandbookType.Weapon);
        armorHandbookDataList = GameDataKit.GetHandbookDataListByType(HandbookType.Armor);
    }

    /// <summary>
    /// Reloads handbook data and the warehouse, then resets the preview, which also applies the cop
    /// skin rule in RefreshPlayerInBag.
    /// </summary>
    public void RefreshBagAfterRoleAllocated()
    {
        GetHandbookData();
        RefreshAllHandbookObjectList();
        RefreshWarehouseItemObjectList();
        RecoverBtnPressed();
    }

    private void InstantiateAllHandbookObjectList()
    {
        // InstantiateHandbookObjectList adds to this dictionary, so it starts empty to avoid
        // duplicate-key exceptions.
        curOwnHandbookDataDic.Clear();
        InstantiateHandbookObjectList(weaponHandbookDataList, weaponHandbookObjectList, weaponGrid);
        InstantiateHandbookObjectList(armorHandbookDataList, armorHandbookObjectList, armorGrid);
    }

    private void InstantiateHandbookObjectList(List<HandbookData> handbookDataList, List<GameObject> handbookObjectList, GameObject parent)
    {
        // Old slots are copied to a temporary list first, because removing items from a List while
        // a foreach walks it throws InvalidOperationException.
        List<GameObject> tmpObjectList = new List<GameObject>();
        foreach (var item in handbookObjectList)
        {
            tmpObjectList.Add(item);
        }

        foreach (var item in tmpObjectList)
        {
            handbookObjectList.Remove(item);
            DestroyImmediate(item);
        }

        // Always builds 16 slots; entries past 16 get no slot, and slots past the data show empty.
        // Owned pieces, except capes and pets, are recorded for the synthesize grid. tmpObj is
        // declared inside the loop, so each click listener captures its own slot.
        for (int i = 0; i < 16; i++)
        {
            GameObject tmpObj = Instantiate(itemPrefab);
            tmpObj.transform.SetParent(parent.transform);
            tmpObj.transform.localScale = new Vector3(1f,1f,1f);
            if (i < handbookDataList.Count)
            {
                tmpObj.GetComponent<ItemPrefab>().ReadHandbookData(i, handbookDataList[i], false);
                if(UserdataController.GetHandbookNum(handbookDataList[i].tag) > 0 && handbookDataList[i].type != "Cape" && handbookDataList[i].type != "Pet")
                {
                    curOwnHandbookDataDic.Add(handbookDataList[i].tag, handbookDataList[i]);
                }
            }
            else
            {
                tmpObj.GetComponent<ItemPrefab>().ReadHandbookData(i, null, false);
            }
            handbookObjectList.Add(tmpObj);
            tmpObj.GetComponent<ItemPrefab>().btn.onClick.AddListener(() => HandbookItemPressed(tmpObj));
        }
    }

    private void RefreshHandbookObjectListByType(HandbookType type, List<HandbookData> handbookDataList, List<GameObject> handbookObjectList)
    {      
        // Reassigning the parameter changes only the local copy; the loop then rewrites each
        // existing slot with the freshly fetched data. The owned test here reads each entry's num
        // field, and entries go into curOwnHandbookDataDic, which the caller has already cleared.
        handbookDataList = GameDataKit.GetHandbookDataListByType(type);
        for (int i = 0; i < handbookObjectList.Count; i++)
        {
            if (i < handbookDataList.Count)
            {
                handbookObjectList[i].GetComponent<ItemPrefab>().ReadHandbookData(i, handbookDataList[i], false);
                if(handbookDataList[i].num > 0)
                {
                    curOwnHandbookDataDic.Add(handbookDataList[i].tag, handbookDataList[i]);
                }
            }
            else
            {
                handbookObjectList[i].GetComponent<ItemPrefab>().ReadHandbookData(i, null, false);
            }
        }
    }

    public void RefreshAllHandbookObjectList()
    {
        // The order is required: data reload, clearing of the owned dictionary, both equip grids
        // (which refill that dictionary), and then the synthesize handbook grid, which reads it.
        GetHandbookData();
        curOwnHandbookDataDic.Clear();
        RefreshHandbookObjectListByType(HandbookType.Weapon, weaponHandbookDataList, weaponHandbookObjectList);
        RefreshHandbookObjectListByType(HandbookType.Armor, armorHandbookDataList, armorHandbookObjectList);
        RefreshSynHandbookObjectList();
    }

    public void HandbookItemPressed(GameObject sender)
    {
        // A slot with data becomes the selection and sets the buttons; an empty slot clears the
        // preview for whichever of the weapon or armor tab is visible and hides every action
        // button.
        if (sender.GetComponent<ItemPrefab>().handBookData != null)
        {
            curHandbookObj = sender;
            curHandbookIndex = sender.GetComponent<ItemPrefab>().index;
            curHandbookData = sender.GetComponent<ItemPrefab>().handBookData;
            string tmpName = sender.GetComponent<ItemPrefab>().logoImage.sprite.name;
            string tmpTag = curHandbookData.tag;
            pieceInstructionText.text = tmpName + "\n" + curHandbookData.intro;
      
            // For an enabled weapon or armor, upgrade shows only below rank 3, and equip shows
            // only if the piece is not already in use through a card.
            if (curHandbookData.isEnabled)
            {
                enableBtn.gameObject.SetActive(false);
                if(curHandbookData.type == HandbookType.Weapon.ToString())
                {
                    if(weaponCurRankDic[curHandbookData.tag] < 3)
                    {
                        upgradeBtn.gameObject.SetActive(true);
                    }
                    else
                    {
                        upgradeBtn.gameObject.SetActive(false);
                    }
                    if (usingWeaponList.Contains(curHandbookData.tag))
                    {
                        equipBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        equipBtn.gameObject.SetActive(true);
                    }
                }
                else if(curHandbookData.type == HandbookType.Armor.ToString())
                {
                    if (armorCurRankDic[curHandbookData.tag] < 3)
                    {
                        upgradeBtn.gameObject.SetActive(true);
                    }
                    else
                    {
                        upgradeBtn.gameObject.SetActive(false);
                    }
                    if (usingArmorTag == curHandbookData.tag)
                    {
                        equipBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        equipBtn.gameObject.SetActive(true);
                    }
                }
                else
                {
                    upgradeBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                equipBtn.gameObject.SetActive(false);
                upgradeBtn.gameObject.SetActive(false);
                // A piece that is not enabled can be enabled once enough pieces are owned. For
                // example, 3 owned with synthesizeNum 3 shows the enable button, while 2 does not.
                if (UserdataController.GetHandbookNum(tmpTag) >= curHandbookData.synthesizeNum)
                {
                    enableBtn.gameObject.SetActive(true);
                }
                else
                {
                    enableBtn.gameObject.SetActive(false);
                }
            }
            // The preview shows the variant at the piece's current rank, for example base "A" at
            // rank 1 previews the name stored under "A_1".
            switch (curHandbookData.type)
            {
                case "Weapon":
                    string weaponTag = curHandbookData.tag + "_" + weaponCurRankDic[curHandbookData.tag].ToString();
                    curWeaponName = GameDataKit.GetAllWeaponDataDictionary()[weaponTag].name;
                    curHandBookTag = curHandbookData.tag;
                    curHandBookType = "Weapon";
                    break;
                case "Armor":
                    string armorTag = curHandbookData.tag + "_" + armorCurRankDic[curHandbookData.tag].ToString();
                    curArmorName = GameDataKit.GetAllArmorDataDictionary()[armorTag].name;
                    curHandBookTag = curHandbookData.tag;
                    curHandBookType = "Armor";
                    break;
                default:
                    break;
            }
            if (!handbookRankToggleNode.activeSelf)
            {
                handbookRankToggleNode.SetActive(true);
            }
        }
        else
        {
            curHandBookTag = string.Empty;
            if (weaponScrollView.activeSelf)
            {
                curWeaponName = string.Empty;
            }
            else if (armorScrollView.activeSelf)
            {
                curArmorName = string.Empty;
            }
            enableBtn.gameObject.SetActive(false);
            upgradeBtn.gameObject.SetActive(false);
            equipBtn.gameObject.SetActive(false);
        }
        // Both paths end by redrawing the character and the rank row from the updated fields.
        RefreshPlayerInBag(curSkinName, curArmorName, curWeaponName);
        RefreashHandbookRankToggle();
    }
    #endregion

    #region Bag area
    void InitBagNode()
    {
        goodsInstructionText.text = string.Empty;
        // Each grid's slots must exist before its refresh, because the refresh only rewrites
        // existing slots.
        InstantiateBagItemObjectList();
        RefreshBagItemObjectList();
        InstantiateWarehouseItemObjectList();
        RefreshWarehouseItemObjectList();
    }

    void InstantiateBagItemObjectList()
    {
        // 35 fixed bag slots; bag entries past the 35th are not shown.
        for (int i = 0; i < 35; i++)
        {
            GameObject tmpObj = Instantiate(itemPrefab);
            tmpObj.transform.SetParent(bagGrid.transform);
            tmpObj.transform.localScale =  new Vector3(1f, 1f, 1f);
            tmpObj.GetComponent<ItemPrefab>().ReadItemData(i, null, true);
            bagItemObjectList.Add(tmpObj);
            tmpObj.GetComponent<ItemPrefab>().btn.onClick.AddListener(() => BagItemPressed(tmpObj));
        }
    }

    private void RefreshBagItemObjectList()
    {
        curBagItemDataList.Clear();
        curBagItemDataList = GameDataKit.GetCurBagItemDataList();
        // Every slot is rewritten, and slots past the data are blanked.
        for (int slotCount = bagItemObjectList.Count, j =0; j < slotCount; j++)
        {
            if (j < curBagItemDataList.Count)
            {
                bagItemObjectList[j].GetComponent<ItemPrefab>().ReadItemData(j, curBagItemDataList[j], true);
            }
            else
            {
                bagItemObjectList[j].GetComponent<ItemPrefab>().ReadItemData(j, null, true);
            }
        }
        // The synthesize bag grid shows the same list, so every bag refresh also rewrites it.
        RefreshSynBagItemObjectList();
    }

    public void BagItemPressed(GameObject sender)
    {
        ItemData tmpItemData = sender.GetComponent<ItemPrefab>().itemData;
        if (tmpItemData != null)
        {
            goodsInstructionText.text = tmpItemData.name +"\n\n" + tmpItemData.intro;
            // Use cards open the popup with every eligible enabled piece and mark the bag as the
            // card source. A map is used up at once and shows the map tip. Gloves wait for
            // confirmation in EquipGlovesEvent.
            switch (tmpItemData.tag)
            {
                case "Weapon Use Card":
                    if (weaponCardUseTimes < 2)
                    {
                        PopCardUseNode(true);
                        isWarehouseForWeaponArmorCard = false;
                    }
                    else
                    {
                        UIGameManager.mInstance.PopTipNode("Only twice chances for using Weapon Use Card in this round!");
                    }
                    break;
                case "Armor Use Card":
                    if (armorCardUseTimes < 2)
                    {
                        PopCardUseNode(false);
                        isWarehouseForWeaponArmorCard = false;
                    }
                    else
                    {
                        UIGameManager.mInstance.PopTipNode("Only twice chances for using Armor Use Card in this round!");
                    }
                    break;
                case "Insulating Gloves":
                    UIGameManager.mInstance.PopGeneralTipNode("Equip Insulating Gloves to prevent from electrical shock.", "OK");
                    UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() => EquipGlovesEvent());
                    break;
                case "Map":
                    mapThumbnailTipNode.SetActive(true);
                    UserdataController.SubBagItemNum("Map", 1);
                    RefreshBagItemObjectList();
                    break;
                default:
                   // Any other item goes to the props bar only if a bar slot is selected
                   // (curSelectIndex not -1) and the bar accepts it. The whole stack count (num)
                   // is then deducted.
                   if(UIPropsBarDirector.mInstance.curSelectIndex != -1)
                    {
                        if (UIPropsBarDirector.mInstance.UpdatePropBarByEquipBagItem(tmpItemData))
                        {
                            UserdataController.SubItemNum(tmpItemData.tag, tmpItemData.num);
                            RefreshBagItemObjectList();
                        }
                    }
                    break;
            }
        }

    }

    void InstantiateWarehouseItemObjectList()
    {
        // 14 fixed warehouse slots; entries past the 14th are not shown.
        for (int i = 0; i < 14; i++)
        {
            GameObject tmpObj = Instantiate(itemPrefab);
            tmpObj.transform.SetParent(warehouseGrid.transform);
            tmpObj.transform.localScale = new Vector3(1f, 1f, 1f);
            tmpObj.GetComponent<ItemPrefab>().ReadItemData(i, null, true);
            warehouseItemObjectList.Add(tmpObj);
            tmpObj.GetComponent<ItemPrefab>().btn.onClick.AddListener(() => WarehouseItemPressed(tmpObj));
        }
    }

    private void RefreshWarehouseItemObjectList()
    {
        curWarehouseItemDataList.Clear();
        curWarehouseItemDataList = GameDataKit.GetCurWarehouseItemDataList();

        for (int slotCount = warehouseItemObjectList.Count, j = 0; j < slotCount; j++)
        {
            if (j < curWarehouseItemDataList.Count)
            {
                warehouseItemObjectList[j].GetComponent<ItemPrefab>().ReadItemData(j, curWarehouseItemDataList[j], true);
            }
            else
            {
                warehouseItemObjectList[j].GetComponent<ItemPrefab>().ReadItemData(j, null, true);
            }
        }
    }

    public void WarehouseItemPressed(GameObject sender)
    {
        ItemData tmpItemData = new ItemData();
        tmpItemData = sender.GetComponent<ItemPrefab>().itemData;
        if (tmpItemData != null)
        {
            goodsInstructionText.text = tmpItemData.name + "\n\n" + tmpItemData.intro;
            // Cop and Spy cards wait for confirmation. Use cards open the popup with the warehouse
            // as source. Each potion is refused while its effect is active, and otherwise asks for
            // confirmation; the listener captures this item's data.
            switch (tmpItemData.tag)
            {
                case "Cop Card":
                    UIGameManager.mInstance.PopGeneralTipNode("Cost a Cop Card to act as a cop!", "Use Card");
                    UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() => CopCardUseBtnPressed());
                    break;
                case "Spy Card":
                    UIGameManager.mInstance.PopGeneralTipNode("Cost a Spy Card to act as a spy!", "Use Card");
                    UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() => SpyCardUseBtnPressed());
                    break;
                case "Weapon Use Card":
                    if (weaponCardUseTimes < 2)
                    {
                        PopCardUseNode(true);
                        isWarehouseForWeaponArmorCard = true;
                    }
                    else
                    {
                        UIGameManager.mInstance.PopTipNode("Only twice chances for using Weapon Use Card in this round!");
                    }
                    break;
                case "Armor Use Card":
                    if (armorCardUseTimes < 2)
                    {
                        PopCardUseNode(false);
                        isWarehouseForWeaponArmorCard = true;
                    }
                    else
                    {
                        UIGameManager.mInstance.PopTipNode("Only twice chances for using Armor Use Card in this round!");
                    }
                    break;
                // Only the description is shown for this card.
                case "Name Modify Card":
                    break;
                case "Sprint Potion":
                    if (JBRoomLogic.mInstance.localCharacter.playerLogic.isSprintActive)
                    {
                        UIGameManager.mInstance.PopTipNode("The Sprint Potion is active! Please use later!");
                    }
                    else
                    {
                        UIGameManager.mInstance.PopGeneralTipNode("Use a Sprint Potion!", "Use");
                        UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() => SprintPotionUseBtnPressed(tmpItemData));
                    }
                    break;
                case "Rage Potion":
                    if (JBRoomLogic.mInstance.localCharacter.playerLogic.isRageActive)
                    {
                        UIGameManager.mInstance.PopTipNode("The Rage Potion is active! Please use later!");
                    }
                    else
                    {
                        UIGameManager.mInstance.PopGeneralTipNode("Use a Rage Potion!", "Use");
                        UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() => RagePotionUseBtnPressed(tmpItemData));
                    }
                    break;
                case "Recovery Potion":
                    if (JBRoomLogic.mInstance.localCharacter.playerLogic.isRecoveryActive)
                    {
                        UIGameManager.mInstance.PopTipNode("The Recovery Potion is active! Please use later!");
                    }
                    else
                    {
                        UIGameManager.mInstance.PopGeneralTipNode("Use a Recovery Potion!", "Use");
                        UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() => RecoveryPotionUseBtnPressed(tmpItemData));
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public void SprintPotionUseBtnPressed(ItemData itemData)
    {
        // Closes the tip and the bag, spends one potion from the warehouse, refreshes that grid,
        // and then starts the effect on the local character.
        UIGameManager.mInstance.CloseBagAdMobMove();
        UIGameManager.mInstance.generalTipNode.SetActive(false);
        bagNode.SetActive(false);
        UserdataController.SubWarehouseItemNum(itemData.tag, 1);
        RefreshWarehouseItemObjectList();
        JBRoomLogic.mInstance.localCharacter.playerLogic.UsingSprintPotion();
    }

    public void RagePotionUseBtnPressed(ItemData itemData)
    {
        UIGameManager.mInstance.CloseBagAdMobMove();
        UIGameManager.mInstance.generalTipNode.SetActive(false);
        bagNode.SetActive(false);
        UserdataController.SubWarehouseItemNum(itemData.tag, 1);
        RefreshWarehouseItemObjectList();
        JBRoomLogic.mInstance.localCharacter.playerLogic.UsingRagePotion();
    }

    public void RecoveryPotionUseBtnPressed(ItemData itemData)
    {
        UIGameManager.mInstance.CloseBagAdMobMove();
        UIGameManager.mInstance.generalTipNode.SetActive(false);
        bagNode.SetActive(false);
        UserdataController.SubWarehouseItemNum(itemData.tag, 1);
        RefreshWarehouseItemObjectList();
        JBRoomLogic.mInstance.localCharacter.playerLogic.UsingRecoveryPotion();
    }

    public void CopCardUseBtnPressed()
    {
        UIGameManager.mInstance.generalTipNode.SetActive(false);
        // Only sets the flag on the local character; no Cop Card is deducted in this class.
        JBRoomLogic.mInstance.localCharacter.useCopCard = true;
    }

    public void SpyCardUseBtnPressed()
    {
        UIGameManager.mInstance.generalTipNode.SetActive(false);
        JBRoomLogic.mInstance.localCharacter.useSpyCard = true;
    }

    public void NameChangeBtnPressed()
    {

    }

    #endregion

    #region Synthethesize area

    /// <summary>
    /// Runs after InitEquipNode so the owned-piece dictionary is already filled. The result area
    /// starts hidden with the button disabled.
    /// </summary>
    private void InitSynthesizeNode()
    {
        InstantiateSynHandbookObjectList();
        InstantiateSynBagItemObjectList();
        InitSynItemArea();
    }

    void InstantiateSynHandbookObjectList()
    {
        // 30 fixed slots. Owned pieces fill them in the dictionary's enumeration order; filled
        // slots pass true as the last argument, while empty ones pass false.
        synHandbookObjectList.Clear();
        List<HandbookData> synCurOwnHandbookDataList = new List<HandbookData>();
        foreach (var item in curOwnHandbookDataDic)
        {
            synCurOwnHandbookDataList.Add(item.Value);
        }
        for (int i = 0; i < 30; i++)
        {
            GameObject tmpObj = Instantiate(itemPrefab);
            tmpObj.transform.SetParent(handbookGrid.transform);
            tmpObj.transform.localScale = new Vector3(1f, 1f, 1f);
            if (i < synCurOwnHandbookDataList.Count)
            {
                tmpObj.GetComponent<ItemPrefab>().ReadHandbookData(i, synCurOwnHandbookDataList[i], true);
            }
            else
            {
                tmpObj.GetComponent<ItemPrefab>().ReadHandbookData(i, null, false);
            }
            tmpObj.GetComponent<ItemPrefab>().btn.onClick.AddListener(() => SynHandbookItemPressed(tmpObj));
            synHandbookObjectList.Add(tmpObj);
        }
    }

    /// <summary>
    /// Indexes slots 0 to 29 directly, so InstantiateSynHandbookObjectList must have built the 30
    /// slots first.
    /// </summary>
    void RefreshSynHandbookObjectList()
    {
        List<HandbookData> synCurOwnHandbookDataList = new List<HandbookData>();
        foreach (var item in curOwnHandbookDataDic)
        {
            synCurOwnHandbookDataList.Add(item.Value);
        }
        for (int i = 0; i < 30; i++)
        {
            if (i < synCurOwnHandbookDataList.Count)
            {
                synHandbookObjectList[i].GetComponent<ItemPrefab>().ReadHandbookData(i, synCurOwnHandbookDataList[i], true);
            }
            else
            {
                synHandbookObjectList[i].GetComponent<ItemPrefab>().ReadHandbookData(i,null,false);
            }
        }
    }

    public void SynHandbookItemPressed(GameObject sender)
    {
        // Needs a selected input slot. A piece already in that slot is returned (+1), the pressed
        // piece is taken (-1) and placed, all handbook grids are refreshed to show the counts, and
        // the result is rolled again. For example, a slot holding A and a press on B gives A +1
        // and B -1.
        if (curSynItemToggleIndex != -1)
        {
            if (sender.GetComponent<ItemPrefab>().handBookData != null)
            {
                string tag = sender.GetComponent<ItemPrefab>().handBookData.tag;
                string name = sender.GetComponent<ItemPrefab>().handBookData.name;
                string curTag = synItemToggleArray[curSynItemToggleIndex].GetComponent<SynthesizeItemPrefab>().itemTag;
                if (curTag != string.Empty)
                {
                    UserdataController.AddHandbookNum(curTag, 1);
                }
                UserdataController.SubHandbookNum(tag, 1);
                synItemToggleArray[curSynItemToggleIndex].GetComponent<SynthesizeItemPrefab>().ReadItemData(tag, name);
                RefreshAllHandbookObjectList();
                RefreshResult();
            }
        }
    }

    private void InstantiateSynBagItemObjectList()
    {
        // 35 slots that mirror the bag grid, filled by RefreshSynBagItemObjectList.
        for (int i = 0; i < 35; i++)
        {
            GameObject tmpObj = Instantiate(itemPrefab);
            tmpObj.transform.SetParent(syntheBagGrid.transform);
            tmpObj.transform.localScale = new Vector3(1f, 1f, 1f);
            tmpObj.GetComponent<ItemPrefab>().ReadItemData(i, null, true);
            tmpObj.GetComponent<ItemPrefab>().btn.onClick.AddListener(() => SynItemPressed(tmpObj));
            synBagItemObjectList.Add(tmpObj);
        }
    }

    private void RefreshSynBagItemObjectList()
    {
        curBagItemDataList.Clear();
        curBagItemDataList = GameDataKit.GetCurBagItemDataList();
        for (int slotCount = synBagItemObjectList.Count, j = 0; j < slotCount; j++)
        {
            if (j < curBagItemDataList.Count)
            {
                synBagItemObjectList[j].GetComponent<ItemPrefab>().ReadItemData(j, curBagItemDataList[j], true);
            }
            else
            {
                synBagItemObjectList[j].GetComponent<ItemPrefab>().ReadItemData(j, null, true);
            }
        }
    }

    public void SynItemPressed(GameObject sender)
    {
        // Needs a selected input slot. The pressed item is deducted first, then any item already
        // in the slot is given back, so pressing the same item again leaves the counts unchanged.
        // Both item grids are refreshed before the result is checked again.
        if (curSynItemToggleIndex != -1)
        {
            if (sender.GetComponent<ItemPrefab>().itemData != null)
            {
                string tag = sender.GetComponent<ItemPrefab>().itemData.tag;
                string name = sender.GetComponent<ItemPrefab>().itemData.name;
                UserdataController.SubItemNum(tag, 1);
                if (synItemToggleArray[curSynItemToggleIndex].GetComponent<SynthesizeItemPrefab>().itemTag != string.Empty)
                {
                    UserdataController.AddItemNum(synItemToggleArray[curSynItemToggleIndex].GetComponent<SynthesizeItemPrefab>().itemTag, 1);
                }
                synItemToggleArray[curSynItemToggleIndex].GetComponent<SynthesizeItemPrefab>().ReadItemData(tag, name);
                
                RefreshBagItemObjectList();
                RefreshWarehouseItemObjectList();

                RefreshResult();
            }
        }
    }

    void InitSynItemArea()
    {
        // Starting state: no result shown and synthesis disabled until RefreshResult finds
        // something.
        resultNameText.text = string.Empty;
        resultImage.gameObject.SetActive(false);
        synthesizeBtn.interactable = false;
    }

    public void SynthesizeItemToggleClick(Toggle toggle)
    {
        // Clicking the slot that is already selected, while it holds something, empties it. The
        // material goes back to the bag or to handbook counts depending on the visible sub-tab,
        // and the result is rechecked. The slot index comes from the toggle name's one-based
        // suffix, as in SynthesizeItemToggleValueChanged.
        if(curSynItemToggleIndex == int.Parse(toggle.name.Split('_')[1]) - 1 && toggle.GetComponent<SynthesizeItemPrefab>().itemTag != string.Empty)
        {
            if (syntheBagScrollView.activeSelf)
            {
                UserdataController.AddBagItemNum(synItemToggleArray[curSynItemToggleIndex].GetComponent<SynthesizeItemPrefab>().itemTag, 1);
                RefreshBagItemObjectList();
            }
            else
            {
                UserdataController.AddHandbookNum(synItemToggleArray[curSynItemToggleIndex].GetComponent<SynthesizeItemPrefab>().itemTag, 1);
                RefreshAllHandbookObjectList();
            }
            synItemToggleArray[curSynItemToggleIndex].GetComponent<SynthesizeItemPrefab>().ReadItemData(string.Empty, string.Empty);
            RefreshResult();
        }
    }

    public void SynthesizeItemToggleValueChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            // A toggle named with suffix "_1" selects slot 0. A toggle turning off sets -1, which
            // blocks material clicks until another slot turns on.
            curSynItemToggleIndex = int.Parse(toggle.name.Split('_')[1]) - 1;

        }
        else
        {
            curSynItemToggleIndex = -1;
        }
    }

    /// <summary>
    /// In goods mode each recipe needs exactly two filled slots and two empty ones. A tag not
    /// listed in the switch is counted nowhere, so Stick, Iron and one unknown item give emptyNum 1
    /// and no result. Slot order does not matter, only counts; for example, Iron in slots 0 and 3
    /// gives Pliers.
    /// </summary>
    private ItemData CheckItemSynthesizeResult()
    {
        if (!handbookScrollView.activeSelf)
        {
            int emptyNum = 0;
            int stickNum = 0;
            int ironNum = 0;
            int mapNum = 0;
            int handleNum = 0;
            for (int i = 0; i < synItemToggleArray.Length; i++)
            {
                switch (synItemToggleArray[i].GetComponent<SynthesizeItemPrefab>().itemTag)
                {
                    case "Stick":
                        stickNum++;
                        break;
                    case "Iron":
                        ironNum++;
                        break;
                    case "Map Fragments":
                        mapNum++;
                        break;
                    case "Handle":
                        handleNum++;
                        break;
                    case "":
                        emptyNum++;
                        break;
                    default:
                        break;
                }
            }
            if (stickNum == 1 && ironNum == 1 && emptyNum == 2)
            {
                return new ItemData { tag = "Spade", name = "Spade", num = 1 };
            }
            else if (ironNum == 2 && emptyNum == 2)
            {
                return new ItemData { tag = "Pliers", name = "Pliers", num = 1 };
            }
            else if (mapNum == 2 && emptyNum == 2)
            {
                return new ItemData { tag = "Map", name = "Map", num = 1 };
            }
            else if (stickNum == 2 && emptyNum == 2)
            {
                return new ItemData { tag = "Ladder", name = "Ladder", num = 1 };
            }
            else if (handleNum == 1 && ironNum == 1 && emptyNum == 2)
            {
                return new ItemData { tag = "Office Key", name = "Office Key", num = 1 };
            }
            else
            {
                return null;
            }
        }
        else
        {
           
            // In handbook mode each placed tag found among all handbook tags is removed from the
            // candidates (and its name from the name list), so the result differs from the placed
            // pieces. Every non-empty slot counts toward handbookNum.
            int handbookNum = 0;
            List<string> handbookTagList = new List<string>();
            List<string> handbookNameList = new List<string>();
            handbookTagList.AddRange(GameDataKit.allHandbookTagArray);
            handbookNameList.AddRange(GameDataKit.allHandbookNameArray);
            for (int i = 0; i < synItemToggleArray.Length; i++)
            {
                string tag = synItemToggleArray[i].GetComponent<SynthesizeItemPrefab>().itemTag;
                string name = synItemToggleArray[i].GetComponent<SynthesizeItemPrefab>().itemName;
                if (tag != string.Empty)
                {
                    if (handbookTagList.Contains(tag))
                    {
                        handbookTagList.Remove(tag);
                        handbookNameList.Remove(name);
                    }
                    handbookNum++;
                }
            }
            // The success chance is per thousand: 2 pieces give 250, 3 give 500, 4 give 800, and
            // fewer than 2 give 0.
            int rate = 0;
            switch (handbookNum)
            {
                case 2:
                    rate = 250;
                    break;
                case 3:
                    rate = 500;
                    break;
                case 4:
                    rate = 800;
                    break;
                default:
                    rate = 0;
                    break;
            }

            // Integer Random.Range excludes the maximum, so curRate runs from 1 to 999. With 3
            // pieces, success needs curRate below 500, which is 499 of the 999 values. On success
            // a remaining candidate is picked at random.
            int curRate = Random.Range(1, 1000);
            if (curRate < rate)
            {
                int curIndex = Random.Range(0, handbookTagList.Count);
                return new ItemData { tag = handbookTagList[curIndex], name = handbookNameList[curIndex], num = 1 };
            }
        }
        return null;
    }

    void RefreshResult()
    {
        // The roll happens here, each time the slots change, not when the button is pressed. The
        // value stored now is what SynthesizeBtnPressed grants.
        synthesizeResultData = CheckItemSynthesizeResult();
        if (!handbookScrollView.activeSelf)
        {
            if (synthesizeResultData != null)
            {
                resultImage.gameObject.SetActive(true);
                resultImage.sprite = Resources.Load("Images/Item/" + ToolClass.SantaItemName(synthesizeResultData.name), typeof(Sprite)) as Sprite;
                resultNameText.text = synthesizeResultData.name;
                synthesizeBtn.interactable = true;
            }
            else
            {
                resultImage.gameObject.SetActive(false);
                resultNameText.text = string.Empty;
                synthesizeBtn.interactable = false;
            }
        }
        else
        {
            // In handbook mode the outcome is hidden behind a default image and the button is
            // always enabled, so the failed roll only shows when the button is pressed.
            resultImage.gameObject.SetActive(true);
            resultImage.sprite = Resources.Load("Images/DefaultFragment", typeof(Sprite)) as Sprite;
            resultNameText.text = string.Empty;
            synthesizeBtn.interactable = true;
        }
    }

    public void SynthesizeBtnPressed()
    {
        // Slots are emptied without returning their materials. Those were deducted when placed, so
        // they are used up whatever the outcome.
        for (int i = 0; i < synItemToggleArray.Length; i++)
        {
            synItemToggleArray[i].GetComponent<SynthesizeItemPrefab>().ReadItemData(string.Empty, string.Empty);
        }
        resultImage.gameObject.SetActive(false);
        resultNameText.text = string.Empty;
        synthesizeBtn.interactable = false;
        if (syntheBagScrollView.activeSelf)
        {
            // Goods mode adds one of the result item to the bag.
            UserdataController.AddBagItemNum(synthesizeResultData.tag, 1);
            RefreshBagItemObjectList();
            UIMessageManager.mInstance.PopOneMessage(synthesizeResultData.name + " + " + "1", UIMessageManager.mInstance.popParentBag);
            UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.synthesizeSuccess);
        }
        else
        {
            // Handbook mode adds one piece on success; otherwise it shows a failure message.
            if (synthesizeResultData != null)
            {
                UserdataController.AddHandbookNum(synthesizeResultData.tag, 1);
                RefreshAllHandbookObjectList();
                UIMessageManager.mInstance.PopOneMessage(synthesizeResultData.name + " + " + "1", UIMessageManager.mInstance.popParentBag);
                UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.synthesizeSuccess);
            }
            else
            {
                UIMessageManager.mInstance.PopOneMessage("Synthesize Failed.", UIMessageManager.mInstance.popParentBag);
            }
        }
    }

    private void ClearSynItemToggleArray(bool isHandbook)
    {
        // The flag chooses where occupied slots are returned: true adds each tag back to handbook
        // counts, false adds it back to the bag. The matching grids are then refreshed and the
        // result area is reset.
        for (int i = 0; i < synItemToggleArray.Length; i++)
        {
            if (synItemToggleArray[i].GetComponent<SynthesizeItemPrefab>().itemTag != string.Empty)
            {
                if (isHandbook)
                {
                    UserdataController.AddHandbookNum(synItemToggleArray[i].GetComponent<SynthesizeItemPrefab>().itemTag, 1);
                }
                else
                {
                    UserdataController.AddBagItemNum(synItemToggleArray[i].GetComponent<SynthesizeItemPrefab>().itemTag, 1);
                }
                synItemToggleArray[i].GetComponent<SynthesizeItemPrefab>().ReadItemData(string.Empty, string.Empty);
            }
        }
        resultImage.gameObject.SetActive(false);
        resultNameText.text = string.Empty;
        synthesizeBtn.interactable = false;
        if (isHandbook)
        {
            RefreshAllHandbookObjectList();
        }
        else
        {
            RefreshBagItemObjectList();
            RefreshWarehouseItemObjectList();
        }
    }

    //card use area functions
    private void PopCardUseNode(bool isWeapon)
    {
        // Destroys the previous entries (copying them first so the list is not changed while being
        // walked) and clears the selection. Weapons list every enabled piece not in
        // usingWeaponList; armors skip only the armor in use. Each entry is the variant at the
        // current rank, and all entries share the toggle group, so at most one is selected.
        isWeaponCard = isWeapon;
        cardUseNode.SetActive(true);
        curCardUseItemData = null;
        List<GameObject> tmpCardUseItemList = new List<GameObject>();
        foreach (var item in cardUseItemObjList)
        {
            tmpCardUseItemList.Add(item);
        }
        foreach (var item in tmpCardUseItemList)
        {
            cardUseItemObjList.Remove(item);
            DestroyImmediate(item);
        }

        if (isWeapon)
        {          
            foreach (var item in weaponHandbookEnabledDataDic)
            {
                bool isConflict = false;
                for(int i = 0; i < usingWeaponList.Count; i++)
                {
                    if (item.Key == usingWeaponList[i])
                    {
                        isConflict = true;
                        break;
                    }
                }
                if (!isConflict)
                {
                    GameObject obj = Instantiate(cardUseItemPrefab);
                    obj.transform.SetParent(cardUseGrid.transform);
                    obj.transform.localScale = Vector3.one;
                    HandbookData handbook = new HandbookData();
                    handbook.tag = item.Value.tag + "_" + weaponCurRankDic[item.Value.tag].ToString();
                    handbook.name = GameDataKit.GetAllWeaponDataDictionary()[handbook.tag].name;
                    handbook.num = 1;
                    handbook.isHandbook = true;
                    obj.GetComponent<CardUseItemPrefab>().ReadItemData(handbook);
                    obj.GetComponent<Toggle>().onValueChanged.AddListener((bool a) => CardUseItemToggleValueChanged(obj));
                    obj.GetComponent<Toggle>().group = cardUseToggleGroup;
                    cardUseItemObjList.Add(obj);
                }
            }
        }
        else
        {
            foreach (var item in armorHandbookEnabledDataDic)
            {
                if (usingArmorTag != item.Key)
                {
                    GameObject obj = Instantiate(cardUseItemPrefab);
                    obj.transform.SetParent(cardUseGrid.transform);
                    obj.transform.localScale = Vector3.one;
                    HandbookData handbook = new HandbookData();
                    handbook.tag = item.Value.tag + "_" + armorCurRankDic[item.Value.tag].ToString();
                    handbook.name = GameDataKit.GetAllArmorDataDictionary()[handbook.tag].name;
                    // Armor entries carry the enabled data's num, while weapon entries above and
                    // both single-piece entries below use 1.
                    handbook.num = item.Value.num;
                    handbook.isHandbook = true;
                    obj.GetComponent<CardUseItemPrefab>().ReadItemData(handbook);
                    obj.GetComponent<Toggle>().onValueChanged.AddListener((bool a) => CardUseItemToggleValueChanged(obj));
                    obj.GetComponent<Toggle>().group = cardUseToggleGroup;
                    cardUseItemObjList.Add(obj);
                }
            }
        }
    }

    private void PopCurHandbookCardUseNode(bool isWeapon)
    {
        isWeaponCard = isWeapon;
        cardUseNode.SetActive(true);
        curCardUseItemData = null;
        List<GameObject> tmpCardUseItemList = new List<GameObject>();
        foreach (var item in cardUseItemObjList)
        {
            tmpCardUseItemList.Add(item);
        }
        foreach (var item in tmpCardUseItemList)
        {
            cardUseItemObjList.Remove(item);
            DestroyImmediate(item);
        }

        if (isWeapon)
        {
            GameObject obj = Instantiate(cardUseItemPrefab);
            obj.transform.SetParent(cardUseGrid.transform);
            obj.transform.localScale = Vector3.one;
            HandbookData handbook = new HandbookData();
            handbook.tag = curHandBookTag + "_" + weaponCurRankDic[curHandBookTag].ToString();
            handbook.name = GameDataKit.GetAllWeaponDataDictionary()[handbook.tag].name;
            handbook.num = 1;
            handbook.isHandbook = true;
            obj.GetComponent<CardUseItemPrefab>().ReadItemData(handbook);
            obj.GetComponent<Toggle>().onValueChanged.AddListener((bool a) => CardUseItemToggleValueChanged(obj));
            obj.GetComponent<Toggle>().group = cardUseToggleGroup;
            cardUseItemObjList.Add(obj);
        }
        else
        {
            GameObject obj = Instantiate(cardUseItemPrefab);
            obj.transform.SetParent(cardUseGrid.transform);
            obj.transform.localScale = Vector3.one;
            HandbookData handbook = new HandbookData();
            handbook.tag = curHandBookTag + "_" + armorCurRankDic[curHandBookTag].ToString();
            handbook.name = GameDataKit.GetAllArmorDataDictionary()[handbook.tag].name;
            handbook.num = 1;
            handbook.isHandbook = true;
            obj.GetComponent<CardUseItemPrefab>().ReadItemData(handbook);
            obj.GetComponent<Toggle>().onValueChanged.AddListener((bool a) => CardUseItemToggleValueChanged(obj));
            obj.GetComponent<Toggle>().group = cardUseToggleGroup;
            cardUseItemObjList.Add(obj);
        }
    }

    //card use functions
    public void CardUseItemToggleValueChanged(GameObject toggle)
    {
        // The listener fires on every change, but only turning on stores the entry's data. Turning
        // an entry off leaves the last choice stored until the popup is reopened or a card is
        // used.
        if (toggle.GetComponent<Toggle>().isOn)
        {
            curCardUseItemData = toggle.GetComponent<CardUseItemPrefab>().dataInfo;
        }
    }

    public void CardUseBtnPressed()
    {
        // Spends one card from the store chosen when the popup opened. It then stores the base tag
        // (cut at the first "_", so "A_2" gives "A"), equips the weapon on the props bar or
        // replaces the worn armor and its attributes, and counts the use toward the limit of two.
        if (curCardUseItemData != null)
        {
            if (isWeaponCard)
            {
                if (isWarehouseForWeaponArmorCard)
                {
                    UserdataController.SubWarehouseItemNum("Weapon Use Card", 1);
                    RefreshWarehouseItemObjectList();
                }
                else {
                    UserdataController.SubItemNum("Weapon Use Card", 1);
                    RefreshBagItemObjectList();
                }
                usingWeaponList.Add(curCardUseItemData.tag.Split('_')[0]);
                UIPropsBarDirector.mInstance.UpdatePropBarByEquipWeapon(curCardUseItemData);
                weaponCardUseTimes++;
            }
            else
            {
                if (isWarehouseForWeaponArmorCard)
                {
                    UserdataController.SubWarehouseItemNum("Armor Use Card", 1);
                    RefreshWarehouseItemObjectList();
                }
                else
                {
                    UserdataController.SubItemNum("Armor Use Card", 1);
                    RefreshBagItemObjectList();
                }
                usingArmorTag = curCardUseItemData.tag.Split('_')[0];
                UIMessageManager.mInstance.PopOneMessage(curCardUseItemData.name + " be equipped!", UIMessageManager.mInstance.popParentBag);                  
                JBRoomLogic.mInstance.UpdatePlayerAttributesAfterArmorChanged(curCardUseItemData);
                armorCardUseTimes++;
            }

            // Clears the choice, closes the popup and hides the equip button, so another use needs
            // a fresh selection.
            curCardUseItemData = null;
            cardUseNode.SetActive(false);
            equipBtn.gameObject.SetActive(false);
        }
        else
        {
            UIMessageManager.mInstance.PopOneMessage("No item selected!", UIMessageManager.mInstance.popParentUseCardNode);
        }
    }

    public void ZeroWeaponData(string tag)
    {
        // Frees the base tag so the weapon can be offered again. List.Remove removes only the
        // first match and does nothing if the tag is absent.
        usingWeaponList.Remove(tag);
    }

    public void CloseCardUseNodeBtnPressed()
    {
        cardUseNode.SetActive(false);
    }

    /// <summary>
    /// No action is taken here.
    /// </summary>
    public void ItemPointUp(ItemPrefab itemPrefab)
    {
    }

    /// <summary>
    /// Runs from the general tip's confirm button. It sets the gloves flag, spends one pair from
    /// the bag, refreshes the grids and closes the tip.
    /// </summary>
    private void EquipGlovesEvent()
    {
        UIMessageManager.mInstance.PopOneMessage("Insulating Gloves Equipped!", UIMessageManager.mInstance.popParentBag);
        UserdataController.SetHasEquipGloves(true);
        UserdataController.SubBagItemNum("Insulating Gloves", 1);
        RefreshBagItemObjectList();
        UIGameManager.mInstance.generalTipNode.SetActive(false);
    }

    public void CloseMapThumbnailTipNode()
    {
        // Closes the map tip opened by pressing a Map in the bag.
        mapThumbnailTipNode.SetActive(false);
    }
    #endregion
}
