/*
 * Keeps a 64-bit integer only in encrypted form, under a random 16-character key per instance, and
 * decrypts it on every read of Value, while GetDisplayValue returns a plain copy.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Protected type 'long' wrapper.
/// </summary>
public class ProtectType
{
	protected string cipherKey;
	protected string encryptedValue;
	
	//for hack checking but unchange value
	protected Int64 do_not_hacking;
	
	public ProtectType()
	{
		Init(0);
	}
	
	public ProtectType(Int64 val)
	{
		Init(val);
	}
	
	protected static String words = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
	
	// reset protected type value
	public void Init(Int64 val)
	{
		RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
		byte[] randomBytes = new byte[16];
		rng.GetBytes(randomBytes);
		rng.Dispose();

		for(Int32 i = 0; i < 16; i++)
		{
			// Maps each random byte into the 62-character alphabet, e.g. byte 200 gives 200 % 62 =
			// 14, the letter O.
			cipherKey += words[randomBytes[i] % 62];
		}
		
		do_not_hacking = val;
		Value = val;
	}
	
	// for hack checking
	public Int64 Value
	{
		get
		{
			AESCipher aes = AESCipher.Instance;
			// The shared AESCipher instance is re-initialized with this object's own key before
			// each use.
			aes.Init(cipherKey,cipherKey);
			String resultStr = aes.Decrypt(encryptedValue);
			
			return Int64.Parse(resultStr);
		}
		set
		{
			do_not_hacking = value;
			String valueStr = value.ToString();
			AESCipher aes = AESCipher.Instance;
			aes.Init(cipherKey,cipherKey);
			encryptedValue = aes.Encrypt(valueStr);
		}
	}
	
	public Int64 GetDisplayValue{
		get{
			return do_not_hacking;
		}
	}
	
	
}
