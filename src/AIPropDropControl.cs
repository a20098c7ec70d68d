/*
 * Launches a dropped prop upward as a small physics box, then turns it into a large stationary
 * trigger once it comes to rest. When the local networked player touches it, the prop flies toward
 * them, its item goes into the props bar, and it is destroyed over the network half a second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIPropDropControl : MonoBehaviour {
    Rigidbody mRigidbody;
    bool isUseG = true;
    bool isPicked;

    // Use this for initialization
    void Start ()
    {
        this.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.2f,0.2f,0.2f);
        this.gameObject.AddComponent<Rigidbody>().freezeRotation = true;
        mRigidbody = this.gameObject.GetComponent<Rigidbody>();
        mRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        mRigidbody.velocity = this.transform.up * 5;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Checked only every 32nd frame, and at most once. A prop at exact rest loses gravity and
        // becomes a 3x3x3 trigger, so it stays put as a pickup zone.
        if (isUseG && Time.frameCount % 32 == 0 && mRigidbody.velocity == Vector3.zero && mRigidbody.useGravity)
        {
            mRigidbody.useGravity = false;
            isUseG = false;
            this.gameObject.GetComponent<BoxCollider>().isTrigger = true;
            this.gameObject.GetComponent<BoxCollider>().size = new Vector3(3,3,3);
            this.gameObject.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Discrete;
        }   
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the player object owned by this client can collect. isPicked blocks a second pickup
        // during the 0.5 s wait before removal.
        if (!isPicked && other.gameObject.name.Contains("NetworkPlayer") && other.gameObject.GetComponent<PhotonView>().isMine)
        {
            isPicked = true;
            Vector3 dir = (other.gameObject.transform.position - this.gameObject.transform.position).normalized + new Vector3(0,0.3f,0);
            mRigidbody.velocity = dir * 5;
            DropPropItemInfo itemInfo = this.gameObject.GetComponent<DropPropPrefab>().itemInfo;
            UIPropsBarDirector.mInstance.UpdatePropBarByGetDropPropItem(itemInfo);
            StartCoroutine(DestroyProp(0.5f));
        }
    }

    IEnumerator DestroyProp(float delay)
    {
        yield return new WaitForSeconds(delay);
        JBRPC.mInstance.DestroyDropProRPC(this.gameObject);
    }
}
