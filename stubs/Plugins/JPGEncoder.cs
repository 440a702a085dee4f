// Stand-in for the community JPGEncoder (Unity wiki, after the AS3 encoder): real JPEG bytes of a Texture2D, written
// by StbImageWriteSharp at once (no thread), from the texture's rows as Texture2D.EncodeToPNG hands them on.
using System.IO;
using StbImageWriteSharp;
using UnityEngine;

public class JPGEncoder
{
	byte[] bytes;

	public JPGEncoder(Texture2D texture, float quality)
	{
		MemoryStream stream = new MemoryStream();
		new ImageWriter().WriteJpg(texture.Rgba(), texture.width, texture.height, ColorComponents.RedGreenBlueAlpha, stream, (int)quality);
		bytes = stream.ToArray();
	}

	public byte[] GetBytes()
	{
		return bytes;
	}
}
