/*
 * Turns taps on up to three store buttons into PlayerPrefs flags. A remove-ads tap either stores
 * an info message or sets "noads" to 1. It stores the message when the saved "removeads" value
 * equals the MD5 hex of the device identifier plus "noad". An add-coins tap sets "addcoins" to 1.
 * Start resets "storeinprogress" to 0, and taps are ignored while it is 2.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[Serializable]
public class StoreBtns : MonoBehaviour
{

	public Joystick removeAdsBtn;

	public Joystick removeAdsBtn2;

	public Joystick addCoinsBtn;

	public StoreBtns()
	{
	}

	public virtual void Start()
	{
		PlayerPrefs.SetInt("storeinprogress", 0);
	}

	public virtual void Update()
	{
		if ((bool)removeAdsBtn && removeAdsBtn.tapCount == 1 && PlayerPrefs.GetInt("storeinprogress") != 2)
		{
			// Moving tapCount to 2 keeps this branch from running again for the same tap until
			// tapCount changes.
			removeAdsBtn.tapCount = 2;
			if (PlayerPrefs.GetString("removeads") == md5(SystemInfo.deviceUniqueIdentifier + "noad"))
			{
				PlayerPrefs.SetString("info", "You have already removed ads.");
			}
			else
			{
				PlayerPrefs.SetInt("noads", 1);
			}
		}
		if ((bool)removeAdsBtn2 && removeAdsBtn2.tapCount == 1 && PlayerPrefs.GetInt("storeinprogress") != 2)
		{
			removeAdsBtn2.tapCount = 2;
			if (PlayerPrefs.GetString("removeads") == md5(SystemInfo.deviceUniqueIdentifier + "noad"))
			{
				PlayerPrefs.SetString("info", "You have already removed ads.");
			}
			else
			{
				PlayerPrefs.SetInt("noads", 1);
			}
		}
		if ((bool)addCoinsBtn && addCoinsBtn.tapCount == 1 && PlayerPrefs.GetInt("storeinprogress") != 2)
		{
			addCoinsBtn.tapCount = 2;
			PlayerPrefs.SetInt("addcoins", 1);
		}
	}

	/// <summary>
	/// Hashes the ASCII bytes of the input and returns the 16-byte digest as 32 lowercase hex
	/// characters, two per byte via "x2".
	/// </summary>
	public virtual string md5(string unhashed)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(unhashed);
		MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
		byte[] array = mD5CryptoServiceProvider.ComputeHash(bytes);
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < array.Length; i++)
		{
			stringBuilder.Append(array[i].ToString("x2"));
		}
		return stringBuilder.ToString();
	}
}
