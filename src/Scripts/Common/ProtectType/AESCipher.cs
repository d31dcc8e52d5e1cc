/*
 * Encrypts and decrypts UTF-8 text with AES in CBC mode, turning the ciphertext into base64 and
 * back, with one key and IV shared through Instance. Init must run first. The UTF-8 key must come
 * to 16, 24 or 32 bytes and the IV to 16, so a 16-character ASCII key gives AES-128.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES encrypt / decrypt (string <-> base64).
/// </summary>
public class AESCipher
{
	private static AESCipher _instance;

	private byte[] key;
	private byte[] iv;

	public static AESCipher Instance
	{
		get
		{
			if(_instance == null)
				_instance = new AESCipher();
			return _instance;
		}
	}

	// 16 글자 키 (ProtectType 의 cipherKey)
	public void Init(string a_key, string a_iv)
	{
		key = Encoding.UTF8.GetBytes(a_key);
		iv = Encoding.UTF8.GetBytes(a_iv);
	}

	public string Encrypt(string a_plain)
	{
		using(Aes aes = Aes.Create())
		{
			aes.Key = key;
			byte[] plain = Encoding.UTF8.GetBytes(a_plain);
			return Convert.ToBase64String(aes.EncryptCbc(plain, iv));
		}
	}

	public string Decrypt(string a_cipher)
	{
		using(Aes aes = Aes.Create())
		{
			aes.Key = key;
			byte[] cipher = Convert.FromBase64String(a_cipher);
			return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv));
		}
	}
}
