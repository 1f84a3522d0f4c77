using System.IO;
using System.IO.Compression;

public static class CompressionUtilities
{
	/// <summary>
	/// Expects a complete gzip stream and returns the whole decompressed payload in memory. A null
	/// blob makes the MemoryStream constructor throw, and non-gzip data makes GZipStream throw.
	/// </summary>
	public static byte[] DecompressBlob(byte[] blob)
	{
		using (MemoryStream input = new MemoryStream(blob))
		using (GZipStream gzip = new GZipStream(input, CompressionMode.Decompress))
		using (MemoryStream output = new MemoryStream())
		{
			// Copies until the end of the gzip data, so output holds every decompressed byte
			// before ToArray.
			gzip.CopyTo(output);
			return output.ToArray();
		}
	}
}
