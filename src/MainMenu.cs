using System;
using UnityEngine;

[Serializable]
public class MainMenu : MonoBehaviour
{
	public static MainMenu SP;
	public bool requirePlayerName;

	public virtual void OpenMenu(string menu)
	{
	}
}
