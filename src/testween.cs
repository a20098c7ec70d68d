/*
 * Loops a DOTween sequence endlessly: move to (-20,0,0) over 60 seconds, rotate to Y 180 over 8,
 * move to (100,-1,0) over 20, then rotate for 4.
 */
using DG.Tweening;
using UnityEngine;

public class testween : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	    var s = DOTween.Sequence();
	    s.Append(transform.DOMove(new Vector3(-20, 0, 0), 60))
	     .Append(transform.DORotate(new Vector3(0, 180, 0), 8))
	     .Append(transform.DOMove(new Vector3(100, -1, 0), 20))
	     .Append(transform.DORotate(new Vector3(0, 180, 0), 4))
	     .SetLoops(-1);
	}

}
