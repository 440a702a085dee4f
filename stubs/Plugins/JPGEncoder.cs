// Stand-in for the community JPGEncoder (Unity wiki, after the AS3 encoder): real JPEG bytes of a Texture2D, written
// by StbImageWriteSharp at once (no thread).
using System.IO;
using StbImageWriteSharp;
using UnityEngine;

public class JPGEncoder
{
	byte[] bytes;

	public JPGEncoder(Texture2D texture, float quality)
	{
		int width = texture.width, height = texture.height;
		Color[] pixels = texture.GetPixels();
		byte[] rgb = new byte[width * height * 3];
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				// Unity's row 0 is the bottom; a JPEG starts at the top
				Color c = pixels[(height - 1 - y) * width + x];
				int i = (y * width + x) * 3;
				rgb[i] = (byte)(Mathf.Clamp01(c.r) * 255f);
				rgb[i + 1] = (byte)(Mathf.Clamp01(c.g) * 255f);
				rgb[i + 2] = (byte)(Mathf.Clamp01(c.b) * 255f);
			}
		}
		MemoryStream stream = new MemoryStream();
		new ImageWriter().WriteJpg(rgb, width, height, ColorComponents.RedGreenBlue, stream, (int)quality);
		bytes = stream.ToArray();
	}

	public byte[] GetBytes()
	{
		return bytes;
	}
}
