/*
 * Draws the multiplayer menu only after EnableMenu is called, showing the saved player name and
 * buttons that hide this menu and hand control to MainMenu or reload the game scene.
 */
using System;
using UnityEngine;

[Serializable]
public class MultiplayerMenu : MonoBehaviour
{
	private bool showMenu;
	private MainMenu mainMenuScript;
	public GUISkin skin;
	public GUISkin skinname;
	private float k;
	
	public virtual void Awake()
	{
		// Scale factor relative to a 1280-pixel-wide screen; at 1920 wide, k is 1.5 and fonts
		// become 60.
		k = Screen.width / 1280f;
		skin.textField.fontSize = (int)(40 * k);
		skin.button.fontSize = (int)(40 * k);
		skin.label.fontSize = (int)(40 * k);
		skinname.label.fontSize = (int)(40 * k);
		print(k);
	}
	
	public virtual void Start()
	{
		// Create, Join and Change all call into this reference.
		mainMenuScript = MainMenu.SP;
	}
	
	public virtual void EnableMenu()
	{
		showMenu = true;
	}
	
	public virtual void OnGUI()
	{
		GUI.skin = skin;
		if (!showMenu)
			return;
		
		GUI.skin = skinname;
		GUI.Label(new Rect(0.8f * Screen.width - k * 300, 0.15f * Screen.height - k * 40, k * 300, k * 81), "Name: " + PlayerPrefs.GetString("playerName", String.Empty));
		
		GUI.skin = skin;
		
		if (GUI.Button(new Rect(0.4f * Screen.width - k * 103, 0.55f * Screen.height - k * 40, k * 206, k * 81), "Create"))
		{
			showMenu = false;
			mainMenuScript.OpenMenu("multiplayer-host");
		}
		
		if (GUI.Button(new Rect(0.6f * Screen.width - k * 103, 0.55f * Screen.height - k * 40, k * 206, k * 81), "Join"))
		{
			showMenu = false;
			mainMenuScript.OpenMenu("multiplayer-join");
		}
		
		if (GUI.Button(new Rect(0.1f * Screen.width - k * 103, 0.9f * Screen.height - k * 40, k * 206, k * 81), "Back"))
			Application.LoadLevel("game");
		
		// Hides this menu and sets MainMenu's flag asking for a new name; it stays hidden until
		// EnableMenu runs again.
		if (GUI.Button(new Rect(0.9f * Screen.width - k * 106, 0.15f * Screen.height - k * 40, k * 206, k * 81), "Change"))
		{
			showMenu = false;
			mainMenuScript.requirePlayerName = true;
		}
	}
}
