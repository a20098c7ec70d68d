/*
 * Turns toward Y=180 over 3 seconds, then repeats that turn incrementally forever.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerInBagRotate : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		gameObject.transform.DORotate(new Vector3(0.0f, 180.0f, 0.0f), 3).SetLoops (-1, LoopType.Incremental);
	}
}
