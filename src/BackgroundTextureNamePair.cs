/*
 * Pairs a background texture with one of two named background slots.
 */
using UnityEngine;

[System.Serializable]
public struct BackgroundTextureNamePair
{
	public enum BackgroundTextureName
	{
		generic,
		main
	}

	public BackgroundTextureName backgroundTextureName;
	public Texture texture;
}
