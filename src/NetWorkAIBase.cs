using UnityEngine;

/// <summary>
/// Its Start and Update methods are empty, so the component does nothing by itself.
/// </summary>
public class NetWorkAIBase : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
