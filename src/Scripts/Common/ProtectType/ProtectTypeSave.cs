using System;
using UnityEngine;

/// <summary>
/// Protected type 'int' wrapper saved in PlayerPrefs.
/// </summary>
public class ProtectTypeSave
{
	/// <summary>
	/// Key for AESCipher, used as both key and IV. Read once in Init, so a later change to
	/// DataManager's key does not reach this instance.
	/// </summary>
	protected string cipherKey;
	
	//for hack checking but unchange value
	protected int do_not_hacking;
	protected readonly string key;
	
	public ProtectTypeSave(string key)
	{
		this.key =key;
		Init();
	}
	
	// reset protected type value
	public void Init()
	{
		cipherKey = DataManager.Instance.ProtectTypeSaveKey;
		
		//처음에 아무 값도 없으면!
		if(UnityEngine.PlayerPrefs.GetString(key)== null || UnityEngine.PlayerPrefs.GetString(key) == string.Empty)
		{
			Value =0;
		}
		else
		{
			AESCipher aes = AESCipher.Instance;
			aes.Init(cipherKey,cipherKey);
			String resultStr = aes.Decrypt(UnityEngine.PlayerPrefs.GetString(key));
			// Throws if the decrypted text is not an integer.
			Value = int.Parse(resultStr);
		}
	}
	
	// for hack checking
	public int Value
	{
		// Decrypts on every read; nothing is cached.
		get
		{
			AESCipher aes = AESCipher.Instance;
			aes.Init(cipherKey,cipherKey);
			String resultStr = aes.Decrypt(UnityEngine.PlayerPrefs.GetString(key));
			
			return int.Parse(resultStr);
		}
		set
		{
			do_not_hacking = value;
			String valueStr = value.ToString();
			AESCipher aes = AESCipher.Instance;
			aes.Init(cipherKey,cipherKey);
			UnityEngine.PlayerPrefs.SetString(key, aes.Encrypt(valueStr));
		}
	}
	
	/// <summary>
	/// Returns the plain copy, which can differ from the stored value if PlayerPrefs is edited.
	/// </summary>
	public int GetDisplayValue{
		get{
			return do_not_hacking;
		}
	}
	
	
}
