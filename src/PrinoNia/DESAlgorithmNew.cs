/*
 * Decrypts a Base64 DES ciphertext back into a UTF-8 string, deriving an 8-byte key from a text
 * key.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace PrinoNia
{
	public class DESAlgorithmNew
	{
		static byte[] KeyBytes(string _key)
		{
			byte[] key = new byte[8];
			byte[] src = Encoding.UTF8.GetBytes(_key);
			// A key longer than 8 bytes is cut to its first 8. A shorter one leaves the remaining
			// bytes zero.
			Array.Copy(src, key, Math.Min(src.Length, key.Length));
			return key;
		}

		public string DecodePwd(string _data, string _key)
		{
			using (DES des = DES.Create())
			{
				byte[] key = KeyBytes(_key);
				byte[] data = Convert.FromBase64String(_data);
				// The same 8 bytes serve as both the key and the IV.
				return Encoding.UTF8.GetString(des.CreateDecryptor(key, key).TransformFinalBlock(data, 0, data.Length));
			}
		}
	}
}
