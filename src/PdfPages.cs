/*
 * A serializable pairing of a file name with its page textures.
 */
using System;
using UnityEngine;

[Serializable]
public class PdfPages
{
	public string fileName;
	public Texture2D[] pages;
}
