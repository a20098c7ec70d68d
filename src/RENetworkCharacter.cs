/*
 * One character script serves both the local player and remote copies, split in Awake on
 * photonView.isMine: remote copies lose input, camera, logic and sound, while the local one builds
 * its first- or third-person view and binds the UI buttons. OnPhotonSerializeView writes position,
 * rotation, state, serialized attributes, a flag byte and the camera rotation, and reads them back
 * in the same order. On remote copies, Update eases toward the received pose and rebuilds skin,
 * armor and weapon when they change. Custom skins are requested from the room logic, and the
 * answer comes back through ChangedMirrorSkinTex or ChangedMirrorSkinMat.
 */
using UnityEngine;
/// <summary>
/// 人物实体逻辑
/// </summary>
public class RENetworkCharacter : Photon.MonoBehaviour
{
    /// <summary>
    /// Holds where meshNode hangs and its local transform for one view mode, so switching modes can
    /// put it back exactly.
    /// </summary>
    private struct MeshNodeBackupInfo
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale;
        public Vector3 localEulerAngles;
        public MeshNodeBackupInfo(Transform p, Vector3 lP, Vector3 lS, Vector3 lEA)
        {
            parent = p;
            localPosition = lP;
            localScale = lS;
            localEulerAngles = lEA;
        }
    }
    /// <summary>
    /// The camera's local transform captured in Awake, written back whenever first person is set up
    /// again.
    /// </summary>
    private struct MainCameraBackupInfo
    {
        public Vector3 localPosition;
        public Vector3 localScale;
        public Vector3 localEulerAngles;
        public MainCameraBackupInfo(Vector3 lP, Vector3 lS, Vector3 lEA)
        {
            localPosition = lP;
            localScale = lS;
            localEulerAngles = lEA;
        }
    }

    private GameObject mainCamera; // 主相机节点
    private Transform mainCameraTransform; // 主相机节点
    private GameObject weaponCamera; // 武器相机节点
    private CharacterMotorCS motor; // 控制器
    private MobileFPSInputController fpsController; // 输入控制器
    private MobileMouseLook mouseLook; // 鼠标控制器
    private CharacterController characterCollider; //人物的碰撞盒
    private GameObject signNodeObj;
    public GameObject soundNode;
    public JBAudios audioManager; // 音频管理组件
    public JBPlayerLogic playerLogic;
    private LadderPlayer ladderPlayer; // 梯子玩家组件
    public ObveVo.REPlayerState m_PlayerState = ObveVo.REPlayerState.Idle; // 玩家状态 
    public ObveVo.REPlayerRenderer playerRender; // 玩家渲染
    public ObveVo.REItemRenderer itemRender; // 物品渲染
    public Transform meshNode; // 第三人称下模型节点
    public NetworkPlayerAttributes playerAttributes; // 玩家网络属性
    /// <summary>
    /// Remote copies keep rebuilding their looks in Update while this is false; both view setups
    /// set it true for the local player.
    /// </summary>
    private bool networkPlayerMeshInited; // 网络玩家材料是否初始化
    /// <summary>
    /// True while a custom skin request is outstanding, which keeps Update from sending it again
    /// every frame.
    /// </summary>
    private bool networkPlayerCustomMeshInited;
    private bool networkPlayerCustomSkinSaved; // 网络玩家自定义材质是否保存
    private MeshNodeBackupInfo meshNodeFirstPersonViewInfo;
    private MeshNodeBackupInfo meshNodeThirdPersonViewInfo;
    private MainCameraBackupInfo mainCameraFirstPersonInfo;
    public bool firstPerson = true; // 是否为第一人称
    public bool useCopCard; // 是否播放警察使用卡牌获取的动画
    public bool useSpyCard; // 是否播放间谍使用卡牌获取的动画

    // 效果显示判定
    public bool showFxBlood;
    public bool showFxSprint;
    public bool showFxRage;
    public bool showFxRecovery;
    // 效果对象
    public GameObject fxBlood;
    public GameObject fxSprint;
    public GameObject fxRage;
    public GameObject fxRecovery;

    /// <summary>
    /// Used only on remote copies: written by OnPhotonSerializeView and chased by Update each
    /// frame.
    /// </summary>
    private Vector3 correctPlayerPos = Vector3.zero; // 网络玩家接收的位置
    private Quaternion correctPlayerRot = Quaternion.identity; // 网络玩家接收的角度
    private Quaternion correctMainCameraRot = Quaternion.identity; // 网络玩家主相机的角度

    /// <summary>
    /// Packs the six card and effect bools into one byte, bits 0 to 5; sender and receiver must use
    /// the same bit order.
    /// </summary>
    private byte networkFlags;

    // 第一人称 视角设置渲染
    private void FirstPersonView()
    {
        // 玩家渲染初始化(Icon，武器，装备)
        playerRender.InitLocalPlayer(playerAttributes.skin
            , playerAttributes.armor, true, playerAttributes.weapon.Equals(string.Empty));
        // In first person the body mesh hangs under the weapon camera, at the fixed offset, scale
        // and rotation recorded in Awake.
        meshNode.parent = meshNodeFirstPersonViewInfo.parent;
        meshNode.localPosition = meshNodeFirstPersonViewInfo.localPosition;
        meshNode.localScale = meshNodeFirstPersonViewInfo.localScale;
        meshNode.localEulerAngles = meshNodeFirstPersonViewInfo.localEulerAngles;

        // 相机绕点 跟随操作置空
        mainCamera.transform.localPosition = mainCameraFirstPersonInfo.localPosition;
        mainCamera.transform.localScale = mainCameraFirstPersonInfo.localScale;
        mainCamera.transform.localEulerAngles = mainCameraFirstPersonInfo.localEulerAngles;
        // With no follow target, the camera stays at the restored first-person pose.
        mainCamera.GetComponent<MobileSmoothFollow>().target = null;
        // 道具渲染
        itemRender.RenderItemForLocalPlayer(playerAttributes.weapon, true);
        // 修改渲染类型
        networkPlayerMeshInited = true;
        // Records the mode so that UpdateCharacterView and the re-renders in Update keep the same
        // view.
        firstPerson = true;
    }
    // 第三人称 视角设置渲染
    private void ThirdPersonView()
    {
        // 玩家渲染初始化
        playerRender.InitLocalPlayer(playerAttributes.skin,
            playerAttributes.armor, false, true);
        // Third person puts meshNode back under the parent it had in the prefab, as snapshotted in
        // Awake.
        meshNode.parent = meshNodeThirdPersonViewInfo.parent;
        meshNode.localPosition = meshNodeThirdPersonViewInfo.localPosition;
        meshNode.localScale = meshNodeThirdPersonViewInfo.localScale;
        meshNode.localEulerAngles = meshNodeThirdPersonViewInfo.localEulerAngles;

        // 相机跟随自身
        mainCamera.GetComponent<MobileSmoothFollow>().target = this.transform;
        // 道具渲染
        itemRender.RenderItemForLocalPlayer(playerAttributes.weapon, false);
        // 修改渲染类型
        networkPlayerMeshInited = true;
        firstPerson = false;
    }
    // 更新人物渲染
    public void UpdateCharacterView()
    {
        // Rebuilds the whole view for the current firstPerson value; set firstPerson first, then
        // call this.
        if (firstPerson)
            FirstPersonView();
        else
            ThirdPersonView();
    }
    /// <summary>
    /// The third-person snapshot reads meshNode's prefab placement, so it must be taken before
    /// UpdateCharacterView moves meshNode into first person further down.
    /// </summary>
    void Awake()
    {
        motor = GetComponent<CharacterMotorCS>(); // 控制器
        mainCamera = transform.Find("MainCamera").gameObject; // 主相机节点
        mainCameraTransform = mainCamera.transform;
        weaponCamera = transform.Find("MainCamera/WeaponCamera").gameObject; // 武器相机节点
        fpsController = GetComponent<MobileFPSInputController>(); // 输入控制器
        mouseLook = GetComponent<MobileMouseLook>(); // 摄像机控制器
        playerLogic = GetComponent<JBPlayerLogic>();
        ladderPlayer = GetComponent<LadderPlayer>();
        characterCollider = GetComponent<CharacterController>();
        signNodeObj = transform.Find("SignNode").gameObject;
        audioManager = GetComponentInChildren<JBAudios>();
        // 记录初始第一人称数据
        meshNodeFirstPersonViewInfo = new MeshNodeBackupInfo(weaponCamera.transform, new Vector3(0.08f, -0.28f, 0.4f), new Vector3(0.4f, 0.4f, 0.4f), new Vector3(90, -180, 0));
        // 记录初始第三人称数据
        meshNodeThirdPersonViewInfo = new MeshNodeBackupInfo(meshNode.parent, meshNode.localPosition, meshNode.localScale, meshNode.localEulerAngles);
        // 记录初始第一人称下 摄像机状态
        mainCameraFirstPersonInfo = new MainCameraBackupInfo(mainCamera.transform.localPosition, mainCamera.transform.localScale, mainCamera.transform.localEulerAngles);
        // 网络玩家非自己
        if (!photonView.isMine)
        {
            // 1.禁用控制器组件
            Destroy(fpsController);
            // Remote copies are driven only by network data, so their input, motor, camera, logic
            // and sound are removed; Destroy takes effect at the end of the frame.
            Destroy(motor);
            // 2.摄像机删除
            Destroy(mainCamera);
            // 3.鼠标控制
            Destroy(mouseLook);
            // 4.逻辑脚本
            Destroy(playerLogic);
            Destroy(ladderPlayer);
            // 5.声音
            Destroy(soundNode);
            // 6.碰撞体一开始就是可用的
            characterCollider.enabled = true;
            // 7.玩家状态
            playerAttributes = new NetworkPlayerAttributes();
            // The nameplate shows on other players' characters and stays hidden on one's own.
            signNodeObj.SetActive(true);
        }
        else
        {
            signNodeObj.SetActive(false);
            // The local player starts at 100 with "Skin_1", no armor and no weapon; an empty
            // weapon makes InitLocalPlayer get true for its last argument.
            playerAttributes = new NetworkPlayerAttributes(100, "Skin_1", string.Empty, string.Empty);
            // The view mode comes from saved user data, so a player reopens in the mode they last
            // used.
            firstPerson = UserdataController.GetFirstView();
            UpdateCharacterView();
            // 按钮绑定事件
            ToolClass.AddTriggerEvent(GameObject.Find("Button(Acttact)"), UnityEngine.EventSystems.EventTriggerType.PointerDown, this.fpsController.AttackStart);
            ToolClass.AddTriggerEvent(GameObject.Find("Button(Acttact)"), UnityEngine.EventSystems.EventTriggerType.PointerUp, this.fpsController.AttackEnd);
            ToolClass.AddTriggerEvent(GameObject.Find("Button(Jump)"), UnityEngine.EventSystems.EventTriggerType.PointerDown, this.fpsController.Jump);
        }
    }

    void Update()
    {
        // 网络玩家的逻辑更新
        if (!photonView.isMine)
        {
            // 拖影位移
            this.transform.position = Vector3.Lerp(this.transform.position, correctPlayerPos, Time.deltaTime * 5);
            // A factor of deltaTime times 5 covers about 8% of the remaining gap per frame at 60
            // fps, so remote characters glide toward the received pose instead of jumping.
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, correctPlayerRot, Time.deltaTime * 5);
            // Head and right arm follow the sender's camera rotation, so remote players look and
            // aim where their owner does.
            playerRender.SynRArmRotation(correctMainCameraRot);
            playerRender.SynHeadRotation(correctMainCameraRot);
            // 获取到同步的网络人物属性 与 入侵网络玩家材料初始化
            if (playerAttributes.inited)
            {
                // Rebuilds when this copy was never rendered or when the skin or armor names
                // differ from what the renderer last applied.
                if (!networkPlayerMeshInited || playerAttributes.skin != playerRender.m_SkinName || playerAttributes.armor != playerRender.m_ArmorName)
                {
                    // 非自定义皮肤初始化
                    if (!playerAttributes.skin.Contains("Custom"))
                    {
                        // 玩家渲染初始化(Icon，装备)
                        playerRender.InitNetworkPlayer(playerAttributes.skin, playerAttributes.armor);
                        // Clearing the pending flag here means a later switch to a custom skin
                        // sends a fresh request.
                        networkPlayerCustomMeshInited = false;
                        // 武器渲染
                        itemRender.RenderItemForNetworkPlayer(playerAttributes.weapon);
                        // 同步完成
                        networkPlayerMeshInited = true;
                    }
                    // 自定义皮肤初始化
                    else
                    {
                        // A custom skin is requested once per change; the flag is cleared when the
                        // answer is applied or null, allowing a new request.
                        if (!networkPlayerCustomMeshInited)
                        {
                            // 玩家渲染初始化(装备)
                            playerRender.InitNetworkPlayer(string.Empty, playerAttributes.armor);
                            // 武器渲染
                            itemRender.RenderItemForNetworkPlayer(playerAttributes.weapon);
                            // 请求自定义皮肤
                            networkPlayerCustomMeshInited = true;
                            // The flag is set before the request goes out; the reply arrives later
                            // through ChangedMirrorSkinTex or ChangedMirrorSkinMat.
                            JBRoomLogic.mInstance.SendSkinRequest(photonView);
                        }
                    }
                }
            }
            // 武器装备切换
            if (networkPlayerMeshInited && playerAttributes.weapon != itemRender.m_ItemName)
            {
                // 武器渲染
                itemRender.RenderItemForNetworkPlayer(playerAttributes.weapon);
            }
            // 冲刺效果
            if (showFxSprint)
            {
                // Each effect toggle calls SetActive only when the wanted state differs from the
                // current one.
                if (!fxSprint.activeSelf)
                    fxSprint.SetActive(true);
            }
            else
            {
                if (fxSprint.activeSelf)
                    fxSprint.SetActive(false);
            }
            // 激怒光效
            if (showFxRage)
            {
                if (!fxRage.activeSelf)
                    fxRage.SetActive(true);
            }
            else
            {
                if (fxRage.activeSelf)
                    fxRage.SetActive(false);
            }
            // 恢复健康光效
            if (showFxRecovery)
            {
                if (!fxRecovery.activeSelf)
                    fxRecovery.SetActive(true);
            }
            else
            {
                if (fxRecovery.activeSelf)
                    fxRecovery.SetActive(false);
            }
        }
        // 自己
        else
        {
            // The local side waits until a view setup has run once before reacting to attribute
            // changes.
            if (networkPlayerMeshInited)
            {
                // 改变皮肤
                if (playerAttributes.skin != playerRender.m_SkinName || playerAttributes.armor != playerRender.m_ArmorName)
                {
                    // A skin or armor change re-renders the body in the current view mode.
                    playerRender.InitLocalPlayer(playerAttributes.skin, playerAttributes.armor, firstPerson, playerAttributes.weapon.Equals(string.Empty));
                }
                // 换武器
                if (playerAttributes.weapon != itemRender.m_ItemName)
                {
                    // 武器由空变有或由有变空时重新初始化
                    if (playerAttributes.weapon.Equals(string.Empty) || itemRender.m_ItemName.Equals(string.Empty))
                    {
                        // The body setup depends on whether a weapon is held, so only a change
                        // between no weapon and some weapon re-inits it; a swap between two
                        // weapons only changes the item.
                        playerRender.InitLocalPlayer(playerAttributes.skin, playerAttributes.armor, firstPerson, playerAttributes.weapon.Equals(string.Empty));
                    }
                    itemRender.RenderItemForLocalPlayer(playerAttributes.weapon, firstPerson);
                }
            }
        }
        // Pushed every frame for both sides; on remote copies the value comes from the stream.
        playerRender.PlayerState = this.m_PlayerState;

        // 流血
        if (showFxBlood)
        {
            // Blood is handled outside the branch, so it shows on the local player as well as on
            // remote copies.
            if (!fxBlood.activeSelf)
                fxBlood.SetActive(true);
        }
        else
        {
            if (fxBlood.activeSelf)
                fxBlood.SetActive(false);
        }
    }
    /// <summary>
    /// Acts only on a real change, so the death sound plays once per entry into Dead; other states
    /// are only stored.
    /// </summary>
    public void UpdatePlayerState(ObveVo.REPlayerState state)
    {
        if (m_PlayerState != state)
        {
            m_PlayerState = state;
            switch (state)
            {
                case ObveVo.REPlayerState.Walk:
                    break;
                case ObveVo.REPlayerState.Eat:
                    break;
                case ObveVo.REPlayerState.Dead:
                    audioManager.PlayOneShot(audioManager.dead);
                    break;
                default:
                    break;
            }
        }
    }
    // 改变后更新的贴图
    public void ChangedMirrorSkinTex(Texture2D tex)
    {
        // A texture marks the copy as rendered but records no skin name and leaves the pending
        // flag set, so no new request is sent; a null reply clears the flag so Update asks again.
        if (tex != null)
        {
            this.networkPlayerMeshInited = true;
            playerRender.ChangeSkinByTexture(tex);
        }
        else
        {
            this.networkPlayerCustomMeshInited = false;
        }
    }
    // 改变后更新的材质
    public void ChangedMirrorSkinMat(Material mat)
    {
        // ChangeSkinByMaterial records the skin name, so the comparison in Update matches and
        // rebuilding stops; clearing the flag lets the next skin change send a request.
        if (mat != null)
        {
            this.networkPlayerMeshInited = true;
            this.networkPlayerCustomMeshInited = false;
            playerRender.ChangeSkinByMaterial(mat, playerAttributes.skin);
        }
        else
        {
            this.networkPlayerCustomMeshInited = false;
        }
    }
    /// <summary>
    /// Reading must follow the writing order item for item: position, rotation, state, attribute
    /// bytes, flags, camera rotation.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting) // 自己的数据
        {
            // 同步位置 与渲染
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            stream.SendNext(m_PlayerState);
            // Attributes travel as a byte array made by ProtoSerialize, not as separate stream
            // items.
            stream.SendNext(ProtoSerialize.Serialize<NetworkPlayerAttributes>(playerAttributes));

            // The byte starts from zero on each send, so only the flags set below are carried.
            networkFlags = 0;
            networkFlags = ToolClass.SetBitValue(networkFlags, 0, useCopCard);
            networkFlags = ToolClass.SetBitValue(networkFlags, 1, useSpyCard);
            networkFlags = ToolClass.SetBitValue(networkFlags, 2, showFxBlood);
            networkFlags = ToolClass.SetBitValue(networkFlags, 3, showFxSprint);
            networkFlags = ToolClass.SetBitValue(networkFlags, 4, showFxRage);
            networkFlags = ToolClass.SetBitValue(networkFlags, 5, showFxRecovery);
            stream.SendNext(networkFlags);
            // The camera's local rotation is what remote copies apply to head and arm.
            stream.SendNext(mainCameraTransform.localRotation);
        }
        else // 入侵的网络玩家的数据
        {
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
            m_PlayerState = (ObveVo.REPlayerState)stream.ReceiveNext();
            // Each read replaces the whole attributes object, and Update compares the fresh values
            // with the renderer's names.
            playerAttributes = ProtoSerialize.Deserialize<NetworkPlayerAttributes>((byte[])stream.ReceiveNext());
            // 解析布尔值
            networkFlags = (byte)stream.ReceiveNext();
            // The flags are decoded in the same bit order the writer used.
            useCopCard = ToolClass.GetbitValue(networkFlags, 0) == 1;
            useSpyCard = ToolClass.GetbitValue(networkFlags, 1) == 1;
            showFxBlood = ToolClass.GetbitValue(networkFlags, 2) == 1;
            showFxSprint = ToolClass.GetbitValue(networkFlags, 3) == 1;
            showFxRage = ToolClass.GetbitValue(networkFlags, 4) == 1;
            showFxRecovery = ToolClass.GetbitValue(networkFlags, 5) == 1;
            correctMainCameraRot = (Quaternion)stream.ReceiveNext();
        }
    }
}
