// Stand-in for the engine (UnityEngine): textures; PNG reading and writing are handed to BigGustave.
using System;
using BigGustave;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum FilterMode { Bilinear = 1 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	// Pixels are kept row by row from the bottom row up, as the engine numbers them.
	public class Texture2D : Texture
	{
		TextureFormat format;
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.format = format;
			Resize(width, height);
		}

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color[w * h];
		}

		public bool LoadImage(byte[] data)
		{
			Png png;
			try { png = Png.Open(data); }
			catch (Exception) { return false; }
			Resize(png.Width, png.Height);
			format = png.HasAlphaChannel ? TextureFormat.RGBA32 : TextureFormat.RGB24;
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Pixel p = png.GetPixel(x, height - 1 - y);
					pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
				}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			// Always RGBA: BigGustave writes a broken palette PNG for odd widths without alpha.
			var builder = PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					builder.SetPixel(new Pixel(Byte(c.r), Byte(c.g), Byte(c.b), format == TextureFormat.RGB24 ? (byte)255 : Byte(c.a), false), x, height - 1 - y);
				}
			return builder.Save();
		}

		static byte Byte(float f) => (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);

		// The screen is never drawn, so everything read from it is black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < width && destY + y < height)
						pixels[(destY + y) * width + destX + x] = Color.black;
		}

		public void Apply() { }
	}
}
