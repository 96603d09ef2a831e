using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace PPMAdv.Data.Basic
{
	/// <summary>
	/// Record encryption keyed by the database password: AES-256 in CBC mode with a random IV
	/// written before the ciphertext. The output length depends only on the input length
	/// (16 + the input padded to whole blocks), so DataEngine can rewrite a record in place.
	/// </summary>
	public static class Crypto
	{
		/// <summary>
		/// The hash kept in D0 and in backups: Base64 of SHA-256 over the record key, so the
		/// stored text never gives the key itself.
		/// </summary>
		public static string GenerateHash(string password)
		{
			return Convert.ToBase64String(new SHA256Managed().ComputeHash(GetKey(password)));
		}

		public static byte[] Encrypt(string password, byte[] data)
		{
			RijndaelManaged aes = CreateAlgorithm(password);
			aes.GenerateIV();
			MemoryStream output = new MemoryStream();
			output.Write(aes.IV, 0, aes.IV.Length);
			CryptoStream cryptoStream = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write);
			cryptoStream.Write(data, 0, data.Length);
			cryptoStream.FlushFinalBlock();
			return output.ToArray();
		}

		public static byte[] Decrypt(string password, byte[] data)
		{
			RijndaelManaged aes = CreateAlgorithm(password);
			byte[] iv = new byte[16];
			Array.Copy(data, iv, iv.Length);
			aes.IV = iv;
			return aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
		}

		private static RijndaelManaged CreateAlgorithm(string password)
		{
			RijndaelManaged aes = new RijndaelManaged();
			aes.BlockSize = 128;
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.Key = GetKey(password);
			return aes;
		}

		private static byte[] GetKey(string password)
		{
			return new SHA256Managed().ComputeHash(Encoding.UTF8.GetBytes("PPMAdv" + password));
		}
	}
}
