// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture (engine): sizes, pixels and loaded image bytes are kept; nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, DefaultHDR = 9 }

	public class Texture : Object
	{
		internal int m_width, m_height;

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;
		internal byte[] m_bytes;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width;
			m_height = height;
			this.format = format;
			m_pixels = new Color[Math.Max(0, width * height)];
		}

		public TextureFormat format { get; private set; }

		internal override Object CloneAsset()
		{
			Texture2D t = (Texture2D)base.CloneAsset();
			t.m_pixels = (Color[])m_pixels.Clone();
			return t;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_width && y < m_height) m_pixels[y * m_width + x] = color;
		}
		public Color GetPixel(int x, int y)
		{
			if (m_width == 0 || m_height == 0) return new Color(0f, 0f, 0f, 0f);
			// Out-of-range coordinates are always clamped here, unlike Unity, which clamps or
			// repeats them according to wrapMode.
			x = Math.Max(0, Math.Min(m_width - 1, x));
			y = Math.Max(0, Math.Min(m_height - 1, y));
			return m_pixels[y * m_width + x];
		}
		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != m_pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, m_pixels, colors.Length);
		}
		public void Apply() { }
		void SetSize(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color[Math.Max(0, width * height)];
		}

		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (data == null || !ImageSize(data, out w, out h)) { SetSize(8, 8); m_bytes = null; return false; }
			// Only the size is read and the pixels stay clear, unlike Unity, which decodes the
			// image into them.
			SetSize(w, h);
			m_bytes = (byte[])data.Clone();
			return true;
		}

		// Reads the size from a PNG header or a JPEG frame header.
		static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte m = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return w > 0 && h > 0;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_width = width;
			m_height = height;
			this.depth = depth;
			this.format = format;
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public static RenderTexture active { get; set; }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
		public static void ReleaseTemporary(RenderTexture temp) { }
		private bool m_created;
		public bool Create() { m_created = true; return m_created; }
		public void Release() { m_created = false; }
	}
}
