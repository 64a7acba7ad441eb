/*
 * AES (CBC, PKCS7) of the "datas" text sent to the game server, as base64 text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class Encoder
{
	private static readonly byte[] KEY = Encoding.UTF8.GetBytes("9f2c4e7a1b8d3f6e0a5c2b9d4e7f1a3c");
	private static readonly byte[] IV = Encoding.UTF8.GetBytes("3e8b1d6f0c4a7e2b");

	public static string AES_encrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = KEY;
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), IV));
		}
	}

	public static string AES_decrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = KEY;
			return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), IV));
		}
	}
}
