/*
 * Shows and hides an in-game pause menu driven by touch buttons, the Escape key or a change of
 * application focus. Each frame, Update picks the networked or the single-player handler depending
 * on whether a network session is active. Opening the menu activates the children of "/pause" and
 * deactivates those of "/controls" and "/gui". Resuming does the reverse and sets the time scale
 * back to 1. Both actions reset every Joystick in the scene and mark the camera's mouseclicked
 * press as used, so the tap that triggered them cannot also act on a control that appears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class menupause : MonoBehaviour
{
	public Joystick pausebutton;
	public Joystick resumebutton;
	private mouseclicked mouseclicked;
	/// <summary>
	/// Request flag that opens the menu on the next Update, after which Update clears it again.
	/// </summary>
	public bool paused;

	public virtual void Start ()
	{
		mouseclicked = ((mouseclicked) (Camera.mainCamera.GetComponent("mouseclicked")));
	}
	
	public virtual void Update ()
	{
		// Any peer type other than Disconnected, whether client or server, takes the multiplayer
		// path.
		if (Network.peerType != NetworkPeerType.Disconnected) {
			UpdateMultiplayer();
		}
		else {
			UpdateSingleplayer();
		}
	}
	
	public virtual void UpdateSingleplayer ()
	{
		// The open and resume checks are separate ifs, so one frame can run both when the pause
		// and resume buttons are each tapped once.
		if (pausebutton.tapCount == 1 || Input.GetKeyDown(KeyCode.Escape) || paused) {
			paused = false;
			// A time scale of 0 halts time-based movement and physics while the menu is open.
			Time.timeScale = 0;
			foreach (Joystick joystick in UnityEngine.Object.FindObjectsOfType(typeof(Joystick)) as Joystick[]) {
				joystick.ResetJoystick();
			}
			pausebutton.tapCount = 0;
			if (mouseclicked) {
				// The Moved phase stays until mouseclicked sees the left button released and sets
				// it back to Began.
				mouseclicked.mousephase = TouchPhase.Moved;
			}
			foreach (Transform child in GameObject.Find("/pause").transform) {
				child.gameObject.active = true;
			}
			foreach (Transform child in GameObject.Find("/controls").transform) {
				child.gameObject.active = false;
			}
			foreach (Transform child in GameObject.Find("/gui").transform) {
				child.gameObject.active = false;
			}
		}
		if (resumebutton.tapCount == 1) {
			Time.timeScale = 1;
			foreach (Joystick joystick in UnityEngine.Object.FindObjectsOfType(typeof(Joystick)) as Joystick[]) {
				joystick.ResetJoystick();
			}
			resumebutton.tapCount = 0;
			if (mouseclicked) {
				mouseclicked.mousephase = TouchPhase.Moved;
			}
			foreach (Transform child in GameObject.Find("/pause").transform) {
				child.gameObject.active = false;
			}
			foreach (Transform child in GameObject.Find("/controls").transform) {
				child.gameObject.active = true;
			}
			foreach (Transform child in GameObject.Find("/gui").transform) {
				child.gameObject.active = true;
			}
		}
	}
	
	public virtual void UpdateMultiplayer ()
	{
		// In a network session the time scale is not set to 0 when the menu opens, so the game
		// keeps running.
		if (pausebutton.tapCount == 1 || Input.GetKeyDown(KeyCode.Escape) || paused) {
			paused = false;
			foreach (Joystick joystick in UnityEngine.Object.FindObjectsOfType(typeof(Joystick)) as Joystick[]) {
				joystick.ResetJoystick();
			}
			pausebutton.tapCount = 0;
			if (mouseclicked) {
				mouseclicked.mousephase = TouchPhase.Moved;
			}
			foreach (Transform child in GameObject.Find("/pause").transform) {
				child.gameObject.active = true;
			}
			
			// Restart is dimmed to 0.3 opacity and its restartlevel script is disabled, so the
			// button stays visible but does nothing.
			GameObject.Find("/pause/restart").GetComponent<Joystick>().opacity = 0.3f;
			GameObject.Find("/pause/restart").GetComponent<restartlevel>().enabled = false;
			foreach (Transform child in GameObject.Find("/controls").transform) {
				child.gameObject.active = false;
			}
			foreach (Transform child in GameObject.Find("/gui").transform) {
				child.gameObject.active = false;
			}
		}
		if (resumebutton.tapCount == 1) {
			// Resume also sets the time scale to 1 here, even though this path never set it to 0.
			Time.timeScale = 1;
			foreach (Joystick joystick in UnityEngine.Object.FindObjectsOfType(typeof(Joystick)) as Joystick[]) {
				joystick.ResetJoystick();
			}
			resumebutton.tapCount = 0;
			if (mouseclicked) {
				mouseclicked.mousephase = TouchPhase.Moved;
			}
			foreach (Transform child in GameObject.Find("/pause").transform) {
				child.gameObject.active = false;
			}
			foreach (Transform child in GameObject.Find("/controls").transform) {
				child.gameObject.active = true;
			}
			foreach (Transform child in GameObject.Find("/gui").transform) {
				child.gameObject.active = true;
			}
		}
	}
	
	/// <summary>
	/// Every focus change sets the flag, whether focusStatus is true or false.
	/// </summary>
	public virtual void OnApplicationFocus (bool focusStatus)
	{
		paused = true;
	}
	
	public virtual void Main ()
	{
	}
	
}
