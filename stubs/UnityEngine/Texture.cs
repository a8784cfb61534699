// Part of the stand-in of the Unity engine.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>Pixel layouts of a texture.</summary>
	public enum TextureFormat
	{
		RGB24 = 3,
	}

	/// <summary>An image for drawing.</summary>
	public class Texture : Object
	{
	}

	/// <summary>An RGB texture in memory. Nothing is ever drawn, so every pixel is black.</summary>
	public class Texture2D : Texture
	{
		readonly int width;
		readonly int height;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Copies the given part of what was drawn to the screen (or the active render texture) to
		/// (destX, destY). The stand-in draws nothing, so the part copied is black, as the texture already is.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		/// <summary>Sends the pixels to the graphics card; the stand-in has none.</summary>
		public void Apply()
		{
		}

		/// <summary>The pixels as a PNG file (8-bit RGB).</summary>
		public byte[] EncodeToPNG()
		{
			// Each row: filter type 0, then black RGB pixels.
			MemoryStream raw = new MemoryStream();
			for (int y = 0; y < height; y++)
				raw.Write(new byte[1 + width * 3], 0, 1 + width * 3);
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
			{
				raw.Position = 0;
				raw.CopyTo(z);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", packed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteInt(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] typeAndData = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) typeAndData[i] = (byte)type[i];
			Array.Copy(data, 0, typeAndData, 4, data.Length);
			s.Write(typeAndData, 0, typeAndData.Length);
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in typeAndData)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			byte[] crcBytes = new byte[4];
			WriteInt(crcBytes, 0, (int)(crc ^ 0xFFFFFFFFu));
			s.Write(crcBytes, 0, 4);
		}
	}

	/// <summary>A texture a camera draws into.</summary>
	public class RenderTexture : Texture
	{
		/// <summary>The render texture that reads go to; null is the screen.</summary>
		public static RenderTexture active;
	}
}
