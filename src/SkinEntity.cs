using UnityEngine;

/// <summary>
/// One skin: its name and its texture.
/// </summary>
public class SkinEntity
{
	public string name;
	public Texture2D tex;
}
