using System;
using UnityEngine;

[Serializable]
public class GameLobby : MonoBehaviour
{
	public bool showMenu;
	public string levelname = string.Empty;
}
