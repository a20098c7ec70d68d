/*
 * On the master client, tries every 10 seconds to spawn one networked animal at a random child of
 * this object, with JBNetworkKit doing the creating and counting. By day it picks Chicken or Pig,
 * since Range(0, 2) yields only 0 or 1, while fewer than 20 exist. At night it spawns only Wolf
 * while fewer than 12 exist.
 */
using UnityEngine;

public class NetWorkAIGenerate : MonoBehaviour
{
    public Transform AIPositions;
    public int AIPositionsCount;
    private Transform[] AITransforms;

    private float AIGenerateTime = 0;
    private float AIGenerateTimeCount = 10f;

    private int AICount = 3;										// 自动生成AI的数量
    private string[] commonAI = new string[3] { "Chicken", "Pig", "Wolf" };

    private int maxAICount = 20;

    void Start()
    {
        // Spawn points are this object's children, gathered once; AIPositionsCount is overwritten
        // with their count.
        AIPositionsCount = transform.childCount;
        AITransforms = new Transform[AIPositionsCount];
        for (int i = 0; i < AIPositionsCount; i++)
        {
            AITransforms[i] = transform.GetChild(i);
        }
    }

    void Update()
    {
        AIGenerateTime += Time.deltaTime;
        if (AIGenerateTime > AIGenerateTimeCount)
        {
            if (PhotonNetwork.isMasterClient)
            {
                // Returning here skips the timer reset, so the spawn is retried on the next frame
                // until the global info exists.
                if (JBNetworkGlobalInfo.mInstance == null)
                    return;
                if (!JBNetworkGlobalInfo.mInstance.isNight)
                {
                    // 生成生物
                    if (JBNetworkKit.mInstance.GetNetworkAINum() < maxAICount)
                    {
                        JBNetworkKit.mInstance.CreateNetworkAIItem(commonAI[UnityEngine.Random.Range(0, 2)], AITransforms[UnityEngine.Random.Range(0, AIPositionsCount)].position, Vector3.zero);
                    }
                }
                else
                {
                    // 生成AI
                    if (JBNetworkKit.mInstance.GetNetworkAINum() < maxAICount - 8)
                    {
                        JBNetworkKit.mInstance.CreateNetworkAIItem(commonAI[2], AITransforms[UnityEngine.Random.Range(0, AIPositionsCount)].position, Vector3.zero);
                    }
                }
            }
            AIGenerateTime = 0;
        }

    }

}
