/*
 * Holds an array of sprites and returns the first one whose name matches, logging its packed flag,
 * or null. Awake and OnDestroy keep a static instance pointing at the live component.
 */
using UnityEngine;

public class AtlasHelper : MonoBehaviour {
    public static AtlasHelper mInstance;	// 静态定义

    public Sprite[] sprites;
    public Sprite GetSprite(string name)
    {
        foreach (Sprite t in sprites)
        {
            if (t.name == name)
            {
                Debug.Log(t.packed);
                return t;
            }
        }
        return null;
    }

    void Awake()
    {
        mInstance = this;
    }
    void OnDestroy()
    {
        mInstance = null;
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
