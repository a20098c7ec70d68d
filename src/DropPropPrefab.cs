/*
 * Shows a prop dropped over the network. Photon serialization carries its DropPropItemInfo, and
 * Update sets up rendering only once, after a name has arrived. The first child must hold an
 * REItemRenderer.
 */
using UnityEngine;
using ObveVo;

public class DropPropPrefab : Photon.MonoBehaviour {


    REItemRenderer itemRender = null;

    // Network sync data
    public DropPropItemInfo itemInfo = new DropPropItemInfo();

    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {
        // itemRender stays null until setup, so this block runs once, and it is skipped on every
        // frame before a name arrives.
        if (itemRender == null && itemInfo.name !=null)
        {
            Transform itemTrans = transform.GetChild(0);

            itemRender = itemTrans.GetComponent<REItemRenderer>();
            itemRender.itemObj = itemTrans;
            itemRender.itemObj.transform.localScale = new Vector3(0.0189f, 0.0189f, 0.0189f);
            itemRender.RenderDroppedItem(itemInfo.name);
            itemRender.StartCoroutine("AutoRotation");
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // Send data
            stream.SendNext(ProtoSerialize.Serialize<DropPropItemInfo>(this.itemInfo));
        }
        else
        {
            // Recv data
            this.itemInfo = ProtoSerialize.Deserialize<DropPropItemInfo>((byte[])stream.ReceiveNext());
        }
    }

}
