// Stand-in for Unity's engine: Texture and Texture2D with real pixel arrays (PNG, ReadPixels, PackTextures).
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }

	public class Texture : Object
	{
		protected int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		Color32[] m_Pixels;
		TextureFormat m_Format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Format = format;
			Allocate(width, height);
		}

		// New textures hold Unity's uninitialised grey.
		void Allocate(int w, int h)
		{
			m_Width = Math.Max(0, w);
			m_Height = Math.Max(0, h);
			m_Pixels = new Color32[m_Width * m_Height];
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = new Color32(205, 205, 205, 205);
		}
		internal override Object CloneAsset() { Texture2D t = (Texture2D)base.CloneAsset(); t.m_Pixels = (Color32[])m_Pixels.Clone(); return t; }

		public override int width { get { return m_Width; } set { throw new NotSupportedException("Texture2D.width is read-only"); } }
		public override int height { get { return m_Height; } set { throw new NotSupportedException("Texture2D.height is read-only"); } }
		void Fill(Color32 c) { for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = c; }

		Color32 Store(Color32 c)
		{
			// Only alpha is forced here and colour keeps 8 bits per channel, while Unity's RGB565
			// and ARGB4444 formats lose colour precision.
			if (m_Format == TextureFormat.RGB24 || m_Format == TextureFormat.RGB565) c.a = 255;
			else if (m_Format == TextureFormat.Alpha8) { c.r = c.g = c.b = 255; }
			return c;
		}

		public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { SetPixels32(colors, 0); }
		/// <summary>
		/// miplevel is ignored and level 0 is always written; Unity writes the given mip level.
		/// </summary>
		public void SetPixels32(Color32[] colors, int miplevel)
		{
			if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("Texture2D.SetPixels32: size of data to be filled was larger than the size of data that was specified");
			for (int i = 0; i < colors.Length; i++) m_Pixels[i] = Store(colors[i]);
		}
		/// <summary>
		/// Both do nothing here; Unity's Compress changes the texture to a compressed format, which
		/// this keeps unchanged.
		/// </summary>
		public void Apply() { }
		public void Compress(bool highQuality) { }

		// Reads from the screen buffer, which holds opaque black here.
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			int sx = Mathf.Max(0, (int)source.x), sy = Mathf.Max(0, (int)source.y);
			int ex = Mathf.Min(Screen.width, (int)source.xMax), ey = Mathf.Min(Screen.height, (int)source.yMax);
			for (int y = sy; y < ey; y++)
				for (int x = sx; x < ex; x++)
				{
					int tx = destX + x - sx, ty = destY + y - sy;
					if (tx >= 0 && ty >= 0 && tx < m_Width && ty < m_Height) m_Pixels[ty * m_Width + tx] = Store(new Color32(0, 0, 0, 255));
				}
		}

		public byte[] EncodeToPNG()
		{
			return Png.Encode(m_Pixels, m_Width, m_Height, m_Format != TextureFormat.RGB24 && m_Format != TextureFormat.RGB565);
		}

		public bool LoadImage(byte[] data) { return LoadImage(data, false); }
		/// <summary>
		/// Only PNG is decoded and markNonReadable is ignored; Unity also reads JPEG and can make
		/// the texture unreadable.
		/// </summary>
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			int w, h; Color32[] px; bool alpha;
			if (!Png.TryDecode(data, out w, out h, out px, out alpha)) return false;
			m_Width = w; m_Height = h; m_Pixels = px;
			m_Format = alpha ? TextureFormat.RGBA32 : TextureFormat.RGB24;
			return true;
		}

		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize) { return PackTextures(textures, padding, maximumAtlasSize, false); }
		// Shelf packing (tallest first); the atlas doubles its smaller side until all fit or maximumAtlasSize is reached.
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable)
		{
			int n = textures.Length;
			int[] order = new int[n];
			for (int i = 0; i < n; i++) order[i] = i;
			Array.Sort(order, (a, b) => textures[b].m_Height != textures[a].m_Height ? textures[b].m_Height.CompareTo(textures[a].m_Height) : a.CompareTo(b));
			int maxW = 1, maxH = 1;
			foreach (Texture2D t in textures) { maxW = Math.Max(maxW, t.m_Width); maxH = Math.Max(maxH, t.m_Height); }
			int W = Mathf.NextPowerOfTwo(maxW), H = Mathf.NextPowerOfTwo(maxH);
			int[] px = new int[n], py = new int[n];
			while (true)
			{
				// Unity scales the textures down to fit within maximumAtlasSize; this returns null
				// instead.
				if (W > maximumAtlasSize || H > maximumAtlasSize)
				{
					Debug.LogError("Texture2D.PackTextures: the textures do not fit into an atlas of " + maximumAtlasSize + "x" + maximumAtlasSize);
					return null;
				}
				if (Shelf(textures, order, padding, W, H, px, py)) break;
				if (W <= H) W *= 2; else H *= 2;
			}
			Allocate(W, H);
			Fill(new Color32(0, 0, 0, 0));
			Rect[] rects = new Rect[n];
			for (int i = 0; i < n; i++)
			{
				Texture2D t = textures[i];
				for (int y = 0; y < t.m_Height; y++)
					Array.Copy(t.m_Pixels, y * t.m_Width, m_Pixels, (py[i] + y) * W + px[i], t.m_Width);
				rects[i] = new Rect((float)px[i] / W, (float)py[i] / H, (float)t.m_Width / W, (float)t.m_Height / H);
			}
			return rects;
		}

		static bool Shelf(Texture2D[] textures, int[] order, int padding, int W, int H, int[] px, int[] py)
		{
			int x = 0, y = 0, shelfH = 0;
			foreach (int i in order)
			{
				int w = textures[i].m_Width, h = textures[i].m_Height;
				if (w > W) return false;
				if (x > 0 && x + w > W) { y += shelfH + padding; x = 0; shelfH = 0; }
				if (y + h > H) return false;
				px[i] = x; py[i] = y;
				x += w + padding;
				shelfH = Math.Max(shelfH, h);
			}
			return true;
		}
	}
}
