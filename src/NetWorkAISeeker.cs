/*
 * On the master client, sends the sibling NavMeshAgent toward the target object's current position
 * every frame. A null target leaves the last destination in place.
 */
using UnityEngine;
using UnityEngine.AI;

public class NetWorkAISeeker : MonoBehaviour
{
    public NavMeshAgent mNavMeshAgent;
    public GameObject target;

    void Start()
    {
        mNavMeshAgent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (target != null)
            {
                mNavMeshAgent.SetDestination(target.transform.position);
            }
        }

    }
}
