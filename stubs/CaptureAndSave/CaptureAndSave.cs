// Stands in for the CaptureAndSave plugin (screenshots and saving images to the phone's gallery).
// Nothing is rendered here: a screenshot is a new blank Texture2D of the asked size, handed to
// CaptureAndSaveEventListener.onScreenShot on the next frame. A gallery save writes a blank PNG of the
// image's size into <Application.persistentDataPath>/Gallery and prints `gallery: saved <path>`
// (a PNG whatever the ImageType asked: no JPEG encoder is kept here, and the file is named .png).
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using UnityEngine;

/// <summary>Image file format of a capture.</summary>
public enum ImageType
{
	PNG,
	JPG
}

/// <summary>Tells listeners that a screenshot is ready.</summary>
public static class CaptureAndSaveEventListener
{
	public static event Action<Texture2D> onScreenShot;

	internal static void RaiseScreenShot(Texture2D texture)
	{
		Action<Texture2D> handler = onScreenShot;
		if (handler != null)
		{
			handler(texture);
		}
	}
}

public class CaptureAndSave : MonoBehaviour
{
	/// <summary>Captures the whole screen; onScreenShot gets it next frame.</summary>
	public void GetFullScreenShot(ImageType imageType)
	{
		StartCoroutine(CaptureNextFrame(Screen.width, Screen.height, false, imageType));
	}

	/// <summary>Captures the given screen rectangle; onScreenShot gets it next frame.</summary>
	public void GetScreenShot(int x, int y, int width, int height, ImageType imageType)
	{
		StartCoroutine(CaptureNextFrame(width, height, false, imageType));
	}

	/// <summary>Captures the given screen rectangle next frame and saves it to the gallery.</summary>
	public void CaptureAndSaveToAlbum(int x, int y, int width, int height, ImageType imageType)
	{
		StartCoroutine(CaptureNextFrame(width, height, true, imageType));
	}

	/// <summary>Saves the texture to the gallery as an image of its size.</summary>
	public void SaveTextureToGallery(Texture2D texture, ImageType imageType)
	{
		if (texture == null)
		{
			Debug.LogError("CaptureAndSave: no texture to save");
			return;
		}
		SaveToGallery(texture.width, texture.height);
	}

	private IEnumerator CaptureNextFrame(int width, int height, bool saveToGallery, ImageType imageType)
	{
		// The screen is read after the frame is drawn, so the result comes a frame later.
		yield return null;
		width = Math.Max(1, width);
		height = Math.Max(1, height);
		if (saveToGallery)
		{
			SaveToGallery(width, height);
		}
		else
		{
			CaptureAndSaveEventListener.RaiseScreenShot(new Texture2D(width, height));
		}
	}

	/// <summary>Writes a blank PNG of the size under a new name in the gallery folder; returns its path.</summary>
	private static string SaveToGallery(int width, int height)
	{
		string folder = Path.Combine(Application.persistentDataPath, "Gallery");
		Directory.CreateDirectory(folder);
		string path;
		int number = 1;
		do
		{
			path = Path.Combine(folder, "Image_" + number.ToString("0000") + ".png");
			number++;
		}
		while (File.Exists(path));
		File.WriteAllBytes(path, BlankPng(Math.Max(1, width), Math.Max(1, height)));
		StandIn.Engine.Print("gallery: saved " + path);
		return path;
	}

	#region PNG encoder

	/// <summary>A valid PNG (8-bit RGBA, no interlace) of the size, every pixel opaque white.</summary>
	private static byte[] BlankPng(int width, int height)
	{
		using (MemoryStream png = new MemoryStream())
		{
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

			byte[] header = new byte[13];
			WriteBigEndian(header, 0, (uint)width);
			WriteBigEndian(header, 4, (uint)height);
			header[8] = 8;  // bit depth
			header[9] = 6;  // colour type: RGBA
			header[10] = 0; // compression: deflate
			header[11] = 0; // filter method
			header[12] = 0; // no interlace
			WriteChunk(png, "IHDR", header);

			// Each scanline: filter byte 0 (none) then width RGBA pixels.
			byte[] row = new byte[1 + width * 4];
			for (int i = 1; i < row.Length; i++)
			{
				row[i] = 0xFF;
			}
			using (MemoryStream compressed = new MemoryStream())
			{
				using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
				{
					for (int y = 0; y < height; y++)
					{
						zlib.Write(row, 0, row.Length);
					}
				}
				WriteChunk(png, "IDAT", compressed.ToArray());
			}

			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
	}

	private static void WriteChunk(Stream stream, string type, byte[] data)
	{
		byte[] length = new byte[4];
		WriteBigEndian(length, 0, (uint)data.Length);
		stream.Write(length, 0, 4);

		byte[] typeAndData = new byte[4 + data.Length];
		for (int i = 0; i < 4; i++)
		{
			typeAndData[i] = (byte)type[i];
		}
		Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
		stream.Write(typeAndData, 0, typeAndData.Length);

		byte[] crc = new byte[4];
		WriteBigEndian(crc, 0, Crc32(typeAndData));
		stream.Write(crc, 0, 4);
	}

	private static void WriteBigEndian(byte[] buffer, int offset, uint value)
	{
		buffer[offset] = (byte)(value >> 24);
		buffer[offset + 1] = (byte)(value >> 16);
		buffer[offset + 2] = (byte)(value >> 8);
		buffer[offset + 3] = (byte)value;
	}

	private static uint[] s_crcTable;

	/// <summary>CRC-32 (polynomial 0xEDB88320) over the chunk type and data, as PNG requires.</summary>
	private static uint Crc32(byte[] bytes)
	{
		if (s_crcTable == null)
		{
			uint[] table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				}
				table[n] = c;
			}
			s_crcTable = table;
		}
		uint crc = 0xFFFFFFFFu;
		foreach (byte b in bytes)
		{
			crc = s_crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
		}
		return crc ^ 0xFFFFFFFFu;
	}

	#endregion
}
