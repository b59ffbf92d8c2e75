using System;
using System.Security.Cryptography;
using System.Text;

namespace BrariVan.Utility.Encryption
{
	#region ComponentEncryption Class

	/// <summary>
	/// Encrypts the secrets that components keep in the configuration store: AES with the
	/// component key, a new initialization vector each time, and Base64 text for the store.
	/// </summary>
	public static class ComponentEncryption
	{
		#region Constants

		private const string ComponentKeyPhrase = "BrariVan.Utility.Encryption.ComponentEncryption";

		#endregion

		#region Public Methods

		public static string EncryptData(string data)
		{
			using (Aes aes = CreateAes())
			{
				byte[] plain = Encoding.UTF8.GetBytes(data);
				byte[] encrypted = aes.EncryptCbc(plain, aes.IV);
				byte[] result = new byte[aes.IV.Length + encrypted.Length];
				aes.IV.CopyTo(result, 0);
				encrypted.CopyTo(result, aes.IV.Length);
				return Convert.ToBase64String(result);
			}
		}

		/// <summary>
		/// Throws when the text is not something EncryptData gave.
		/// </summary>
		public static string DecryptData(string data)
		{
			using (Aes aes = CreateAes())
			{
				byte[] stored = Convert.FromBase64String(data);
				int ivLength = aes.BlockSize / 8;
				byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(stored, ivLength, stored.Length - ivLength), new ReadOnlySpan<byte>(stored, 0, ivLength));
				return Encoding.UTF8.GetString(plain);
			}
		}

		#endregion

		#region Private Methods

		private static Aes CreateAes()
		{
			Aes aes = Aes.Create();
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(ComponentKeyPhrase));
			return aes;
		}

		#endregion
	}

	#endregion
}
