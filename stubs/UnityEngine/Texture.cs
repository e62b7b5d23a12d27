// Stand-in for the Unity engine (UnityEngine), not the engine: textures as pixel arrays in
// memory; Texture2D writes and reads real PNG files.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
	}

	public abstract class Texture : Object
	{
		public abstract int width { get; }
		public abstract int height { get; }
	}

	// Pixels are stored row by row from the bottom row up, as in Unity.
	public class Texture2D : Texture
	{
		int m_width, m_height;
		Color[] m_pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Allocate(width, height);
		}

		void Allocate(int width, int height)
		{
			m_width = Math.Max(0, width);
			m_height = Math.Max(0, height);
			m_pixels = new Color[m_width * m_height];
		}

		public override int width { get { return m_width; } }
		public override int height { get { return m_height; } }
		public TextureFormat format { get; private set; }

		internal override Object CloneAsset()
		{
			Texture2D copy = (Texture2D)base.CloneAsset();
			copy.m_pixels = (Color[])m_pixels.Clone();
			return copy;
		}

		// Coordinates outside the texture are clamped to its edge.
		public Color GetPixel(int x, int y)
		{
			if (m_pixels.Length == 0) return Color.clear;
			return m_pixels[Mathf.Clamp(y, 0, m_height - 1) * m_width + Mathf.Clamp(x, 0, m_width - 1)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
			m_pixels[y * m_width + x] = color;
		}

		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(m_pixels, (y + j) * m_width + x, block, j * blockWidth, blockWidth);
			return block;
		}

		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_width, m_height, colors); }

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			if (colors == null || colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("SetPixels: the array is smaller than the block.");
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(colors, j * blockWidth, m_pixels, (y + j) * m_width + x, blockWidth);
		}

		void CheckBlock(int x, int y, int w, int h)
		{
			if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > m_width || y + h > m_height)
				throw new ArgumentException("The block is outside the texture.");
		}

		// Nothing to upload: pixels are used as they are.
		public void Apply() { }

		// An RGBA PNG of the pixels, top row first.
		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[m_width * m_height * 4];
			for (int row = 0; row < m_height; row++)
			{
				int y = m_height - 1 - row;
				for (int x = 0; x < m_width; x++)
				{
					Color c = m_pixels[y * m_width + x];
					int i = (row * m_width + x) * 4;
					data[i] = ToByte(c.r);
					data[i + 1] = ToByte(c.g);
					data[i + 2] = ToByte(c.b);
					data[i + 3] = ToByte(c.a);
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(data, m_width, m_height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		// Reads a PNG (or JPG) and takes its size and pixels; false when the data is not an image.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			if (image == null || image.Data == null) return false;
			Allocate(image.Width, image.Height);
			format = TextureFormat.ARGB32;
			for (int row = 0; row < m_height; row++)
			{
				int y = m_height - 1 - row;
				for (int x = 0; x < m_width; x++)
				{
					int i = (row * m_width + x) * 4;
					m_pixels[y * m_width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			}
			return true;
		}

		static byte ToByte(float v) { return (byte)Math.Round(Mathf.Clamp01(v) * 255f); }
	}
}
