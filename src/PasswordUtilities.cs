using System.Security.Cryptography;
using System.Text;

public static class PasswordUtilities
{
	/// <summary>
	/// Changing this changes every hash, so previously stored hashes stop matching.
	/// </summary>
	public const string Salt = "twitch-salt";

	public static string ToMd5SaltedHash(string password)
	{
		using (MD5 md5 = MD5.Create())
		{
			// A null password hashes the same as an empty one.
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes((password ?? string.Empty) + Salt));
			// The 16 MD5 bytes become 32 lowercase hex characters.
			StringBuilder sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
