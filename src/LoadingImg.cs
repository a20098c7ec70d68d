/*
 * Spins this transform forever around Z, turning a further -135 degrees every second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingImg : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    transform.DORotate(new Vector3(0, 0, -135), 1, RotateMode.Fast).SetLoops(-1, LoopType.Incremental);
	}

}
