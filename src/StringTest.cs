using ObveVo;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// string测试
/// </summary>
public class StringTest : UnityEngine.MonoBehaviour
{

    void Start()
    {
        // Removing the character at index 2 and inserting "1" there gives "0011001" → "001001" →
        // "0011001".
        string str = "0011001";
        Debug.Log(str);
        str = str.Remove(2, 1);
        Debug.Log(str);
        str = str.Insert(2, "1");
        Debug.Log(str);
    }



    // Update is called once per frame
    void Update()
    {

    }
}
