/*
 * On each new tap of the button stores fbwaitforcheck = 1, saves preferences and activates
 * fblikecheck; fired blocks repeats until tapCount returns to 0.
 */
using System;
using UnityEngine;

[Serializable]
public class loadfacebook : MonoBehaviour
{
    public Joystick button;
    public GameObject fblikecheck;
    private bool fired;

    public void Start() {
    }

    public void Update() {
        if ((this.button.tapCount > 0 && !this.fired)) {
            this.fired = true;
            this.OpenFacebookPage();
        } else if (this.button.tapCount == 0)
            this.fired = false;
    }

    public void OpenFacebookPage() {
        PlayerPrefs.SetInt("fbwaitforcheck", 1);
        PlayerPrefs.Save();
        this.fblikecheck.SetActive(true);
    }
}
