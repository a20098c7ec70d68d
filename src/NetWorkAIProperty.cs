/*
 * Synchronizes an AI's state, blood and pose over Photon. The master copies the state chosen by
 * NetWorkAIControl each frame and writes position, rotation, blood and state in
 * OnPhotonSerializeView. Other clients read these values in the same order, ease the transform
 * toward the received pose, and leave NetWorkAIControl to read the received state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Photon;

public class NetWorkAIProperty : Photon.MonoBehaviour
{
    private NetWorkAIControl mNetWorkAIControl;

    public AIState mState = AIState.Idle;
    public Vector3 mPosition = Vector3.zero;
    public Quaternion mRotation = Quaternion.identity;

    public string _mEncryptBlood;
    public int _mBlood = 500;
    public int mBlood
    {
        get
        {
            return _mBlood;
        }
        set
        {
            _mBlood = value;
        }
    }


    #region   // 技能数据
    public int mSkillIndex = 0;
    public int mCurSkillIndex = 0;
    public int mPreSkillIndex = 0;
    public List<int> mSkillStruct = new List<int>();
    public Queue mSkillIndexQueue = new Queue();
    #endregion

    private void Awake()
    {

    }
    public void InitEncryptData()
    {
    }
    public void Start()
    {
        InitEncryptData();
        InitPlayerProperties();

        // Only the owning client seeds the skill queue with the starting skill index.
        if (photonView.isMine)
        {
            mCurSkillIndex = mSkillIndex;
            mPreSkillIndex = mCurSkillIndex;
            mSkillIndexQueue.Enqueue(mCurSkillIndex);

        }
        mNetWorkAIControl = GetComponent<NetWorkAIControl>();
    }

    void Update()
    {
        if (PhotonNetwork.isMasterClient)
        {
            mState = mNetWorkAIControl.mState;
        }
        // 实时插值方案
        else
        {
            // Each frame the transform moves an 8·deltaTime share of the way toward the received
            // pose, about 13% at 60 fps, smoothing the gaps between network updates.
            transform.position = Vector3.Lerp(transform.position, mPosition, Time.deltaTime * 8);
            transform.rotation = Quaternion.Lerp(transform.rotation, mRotation, Time.deltaTime * 8);
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            // Blood is sent as a short, so the reader casts it back from short at the same
            // position. The read order has to match this write order exactly.
            stream.SendNext((short)mBlood);
            
            stream.SendNext(mState);
        }
        else
        {
            mPosition = (Vector3)stream.ReceiveNext();
            mRotation = (Quaternion)stream.ReceiveNext();
            mBlood = (short)stream.ReceiveNext();
            mState = (AIState)stream.ReceiveNext();
        }
    }



    public void InitPlayerProperties()
    {
    }





}
