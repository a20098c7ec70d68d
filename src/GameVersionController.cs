using UnityEngine;
using System.Xml.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Holds the version strings used to build per-version preference keys; changing gameVersion makes
/// every per-version flag read its default again.
/// </summary>
public class GameVersionController : MonoBehaviour {


    //only for app store app
    public static readonly string gameVersion = "2_2_2";

    //for both app store app
    public static readonly string photonGameVersion = "2_2_2";

    public static readonly string appStoreGameVersion = "2_2_2";
    public static void InitFirstPlayUserData()
    {
    }
}
