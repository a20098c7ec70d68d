/*
 * Shows the owning player's name over a character and turns the sign toward the local player's
 * character, which is found by the NetworkPlayer tag and a matching owner ID.
 */
using UnityEngine;
/// <summary>
/// 名牌逻辑
/// </summary>
public class PlayerSignLogic : UnityEngine.MonoBehaviour
{

    public GameObject m_PlayerName; // 玩家名字节点
    public TextMesh m_PlayerNameTextMesh; // 玩家名字文本组件
    public GameObject m_Team; // 阵营节点
    public MeshRenderer m_TeamMeshRenderer; // 阵营组件
    public Material[] m_TeamMatList; // 阵营材质集合
    private PhotonView photonView; // 网络 VIew 组件
    private PunTeams.Team curTeam;
    private Transform mainPlayer;
    // Use this for initialization
    void Start()
    {
        // 获取到该玩家的网络VIew
        photonView = transform.root.GetComponent<PhotonView>();
        m_PlayerNameTextMesh.text = photonView.owner.name;
        GameObject[] networkViews = GameObject.FindGameObjectsWithTag("NetworkPlayer");
        for (int i = 0; i < networkViews.Length; i++)
        {
            if (networkViews[i].GetComponent<PhotonView>().owner.ID == PhotonNetwork.player.ID)
            {
                mainPlayer = networkViews[i].transform;
                break;
            }
        }
    }
    /// <summary>
    /// Faces the local player only on every fourth frame; if Start found no match, mainPlayer stays
    /// null and the sign never turns.
    /// </summary>
    void Update()
    {
        if (Time.frameCount % 4 == 0)
        {
            if (mainPlayer != null)
            {
                transform.LookAt(mainPlayer);
            }
        }
    }
}
