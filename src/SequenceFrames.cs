/*
 * Flip-book animation: every 0.3 seconds imgObj shows the next sprite, wrapping back to the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SequenceFrames : MonoBehaviour
{
	public Sprite[] sequenceFramesSprite;
	public Image imgObj;
	private float time = 0;
	private int curIndex = 0;
	private float deltaTime = 0.3f;

	// Use this for initialization
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update ()
	{
		time += Time.deltaTime;
		if (time > deltaTime)
		{
			time = 0.0f;
			// Needs at least one sprite; e.g. with 4 sprites the index runs 0, 1, 2, 3, 0.
			imgObj.sprite = sequenceFramesSprite[curIndex];
			curIndex ++;
			if (curIndex > sequenceFramesSprite.Length-1)
			{
				curIndex = 0;
			}
		}
	}
}
