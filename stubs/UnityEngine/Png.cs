// Stand-in for Unity's engine: the PNG codec behind Texture2D.EncodeToPNG / LoadImage.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	internal static class Png
	{
		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] s_Crc;

		static uint Crc(byte[] type, byte[] data)
		{
			if (s_Crc == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[n] = c; }
				s_Crc = t;
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in type) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
			foreach (byte b in data) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
		static void WriteBE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] t = Encoding.ASCII.GetBytes(type);
			WriteBE(s, (uint)data.Length);
			s.Write(t, 0, 4);
			s.Write(data, 0, data.Length);
			WriteBE(s, Crc(t, data));
		}

		// Pixels are bottom row first (Unity's order); PNG rows are top first.
		internal static byte[] Encode(Color32[] px, int w, int h, bool alpha)
		{
			int bpp = alpha ? 4 : 3;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + w * bpp];
				for (int y = h - 1; y >= 0; y--)
				{
					int o = 1;
					for (int x = 0; x < w; x++)
					{
						Color32 c = px[y * w + x];
						row[o++] = c.r; row[o++] = c.g; row[o++] = c.b;
						if (alpha) row[o++] = c.a;
					}
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream ms = new MemoryStream();
			ms.Write(Signature, 0, 8);
			MemoryStream hdr = new MemoryStream();
			WriteBE(hdr, (uint)w); WriteBE(hdr, (uint)h);
			hdr.WriteByte(8); hdr.WriteByte((byte)(alpha ? 6 : 2)); hdr.WriteByte(0); hdr.WriteByte(0); hdr.WriteByte(0);
			Chunk(ms, "IHDR", hdr.ToArray());
			Chunk(ms, "IDAT", raw.ToArray());
			Chunk(ms, "IEND", new byte[0]);
			return ms.ToArray();
		}

		static int ReadBE(byte[] b, int o) { return (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3]; }

		internal static bool TryDecode(byte[] data, out int w, out int h, out Color32[] px, out bool hasAlpha)
		{
			w = h = 0; px = null; hasAlpha = false;
			if (data == null || data.Length < 8) return false;
			for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
			int depth = 0, colorType = 0, interlace = 0;
			byte[] palette = null, trns = null;
			MemoryStream idat = new MemoryStream();
			int pos = 8;
			while (pos + 8 <= data.Length)
			{
				int len = ReadBE(data, pos);
				string type = Encoding.ASCII.GetString(data, pos + 4, 4);
				int start = pos + 8;
				if (len < 0 || start + len > data.Length) return false;
				if (type == "IHDR") { w = ReadBE(data, start); h = ReadBE(data, start + 4); depth = data[start + 8]; colorType = data[start + 9]; interlace = data[start + 12]; }
				else if (type == "PLTE") { palette = new byte[len]; Array.Copy(data, start, palette, 0, len); }
				else if (type == "tRNS") { trns = new byte[len]; Array.Copy(data, start, trns, 0, len); }
				else if (type == "IDAT") idat.Write(data, start, len);
				else if (type == "IEND") break;
				pos = start + len + 4;
			}
			// Interlaced images are refused here, while Unity's LoadImage decodes them.
			if (w <= 0 || h <= 0 || interlace != 0) return false;
			int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
			if (channels == 0 || (colorType == 3 && palette == null)) return false;
			int bitsPerPixel = channels * depth;
			int stride = (w * bitsPerPixel + 7) / 8;
			int bpp = Math.Max(1, bitsPerPixel / 8);
			byte[] raw;
			try
			{
				idat.Position = 0;
				MemoryStream outMs = new MemoryStream();
				using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(outMs);
				raw = outMs.ToArray();
			}
			catch (InvalidDataException) { return false; }
			if (raw.Length < (stride + 1) * h) return false;
			byte[] prev = new byte[stride], cur = new byte[stride];
			px = new Color32[w * h];
			hasAlpha = colorType == 4 || colorType == 6 || trns != null;
			int max = (1 << Math.Min(depth, 8)) - 1;
			int[] samples = new int[channels], scaled = new int[channels];
			for (int y = 0; y < h; y++)
			{
				int f = raw[y * (stride + 1)];
				Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
					int v = cur[i];
					switch (f)
					{
						case 1: v += a; break;
						case 2: v += b; break;
						case 3: v += (a + b) >> 1; break;
						case 4: { int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c); v += pa <= pb && pa <= pc ? a : pb <= pc ? b : c; break; }
					}
					cur[i] = (byte)v;
				}
				int row = h - 1 - y;
				for (int x = 0; x < w; x++)
				{
					for (int k = 0; k < channels; k++) samples[k] = Sample(cur, x * channels + k, depth);
					byte r, g, bl, al = 255;
					if (colorType == 3)
					{
						int idx = samples[0];
						r = palette[idx * 3]; g = palette[idx * 3 + 1]; bl = palette[idx * 3 + 2];
						if (trns != null && idx < trns.Length) al = trns[idx];
					}
					else
					{
						for (int k = 0; k < channels; k++) scaled[k] = depth == 16 ? samples[k] >> 8 : samples[k] * 255 / max;
						if (channels <= 2) { r = g = bl = (byte)scaled[0]; if (channels == 2) al = (byte)scaled[1]; else if (trns != null && trns.Length >= 2 && samples[0] == ((trns[0] << 8) | trns[1])) al = 0; }
						else
						{
							r = (byte)scaled[0]; g = (byte)scaled[1]; bl = (byte)scaled[2];
							if (channels == 4) al = (byte)scaled[3];
							else if (trns != null && trns.Length >= 6 && samples[0] == ((trns[0] << 8) | trns[1]) && samples[1] == ((trns[2] << 8) | trns[3]) && samples[2] == ((trns[4] << 8) | trns[5])) al = 0;
						}
					}
					px[row * w + x] = new Color32(r, g, bl, al);
				}
				byte[] t = prev; prev = cur; cur = t;
			}
			return true;
		}

		// The index-th sample of a row at the given bit depth (1, 2, 4, 8 or 16).
		static int Sample(byte[] row, int index, int depth)
		{
			if (depth == 8) return row[index];
			if (depth == 16) return (row[index * 2] << 8) | row[index * 2 + 1];
			int bit = index * depth;
			return (row[bit >> 3] >> (8 - depth - (bit & 7))) & ((1 << depth) - 1);
		}
	}
}
