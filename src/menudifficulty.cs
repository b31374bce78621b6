/*
 * Shows a difficulty picker for one track and loads that track at the chosen difficulty.
 * setdifficulty reads the saved unlock level stored under the track name, disables other joysticks
 * and shows easy, medium, hard and back. Update polls tap counts: easy always loads, medium needs
 * level 2 and hard level 3, and a locked choice hides the picker and opens the shared info
 * dialogue. When that dialogue reports ok, Update reopens the picker for the same track. Start
 * must find the /loading and dialogue objects.
 */
using System;
using UnityEngine;

[Serializable]
public class menudifficulty : MonoBehaviour
{
    public Joystick easy;
    public Joystick medium;
    public Joystick hard;
    public GameObject back;
    public Joystick[] backbutton;
    private GUITexture loading;
    private string actualtrack;
    private int tracklevel;
    private menudialogue dialogue;
    private bool dialoguewait;

    public menudifficulty() {
        actualtrack = string.Empty;
    }

    public void Start() {
        this.loading = (GUITexture) GameObject.Find("/loading").GetComponent(typeof(GUITexture));
        this.dialogue = (menudialogue) GameObject.Find("dialogue").GetComponent("menudialogue");
    }

    public void Update() {
        // dialoguewait is set only by a locked choice, so an ok from another dialogue does not
        // reopen the picker; clearing it stops reopening every frame while status stays ok.
        if (this.dialogue.status == "ok" && this.dialoguewait) {
            this.dialoguewait = false;
            this.setdifficulty(this.actualtrack);
        }
        // Any back button hides the picker; its tapCount is cleared so the tap is handled once.
        for (int i = 0; i < this.backbutton.Length; ++i) {
            if (this.backbutton[i].tapCount == 1) {
                this.backbutton[i].tapCount = 0;
                this.hide();
            }
        }
        // Shows the loading texture, restores normal time scale, stores difficulty 0, 1 or 2 under
        // actualdifficulty and loads the level named by actualtrack.
        if (this.easy.tapCount == 1) {
            this.loading.enabled = true;
            Time.timeScale = 1;
            PlayerPrefs.SetInt("actualdifficulty", 0);
            Application.LoadLevel(this.actualtrack);
        }
        if (this.medium.tapCount == 1) {
            if (this.tracklevel >= 2) {
                this.loading.enabled = true;
                Time.timeScale = 1;
                PlayerPrefs.SetInt("actualdifficulty", 1);
                Application.LoadLevel(this.actualtrack);
            } else {
                // Clearing tapCount keeps the locked tap from reopening the dialogue next frame.
                this.medium.tapCount = 0;
                this.dialoguewait = true;
                this.hide();
                this.dialogue.info("You must win bronze medal to unlock \n medium difficulty.");
            }
        }
        if (this.hard.tapCount == 1) {
            if (this.tracklevel >= 3) {
                this.loading.enabled = true;
                Time.timeScale = 1;
                PlayerPrefs.SetInt("actualdifficulty", 2);
                Application.LoadLevel(this.actualtrack);
            } else {
                this.hard.tapCount = 0;
                this.dialoguewait = true;
                this.hide();
                this.dialogue.info("You must win silver medal to unlock \n hard difficulty.");
            }
        }
        // Until a track is chosen the scene's opacity stands; after that unlocked buttons show at
        // 0.7 and locked ones at 0.1, so level 2 brightens medium but dims hard.
        if ((this.actualtrack != string.Empty)) {
            if (this.tracklevel >= 2)
                ((Joystick) ((Component) this.medium).GetComponent
                    (typeof(Joystick))).opacity = 0.7f;
            else
                ((Joystick) ((Component) this.medium).GetComponent
                    (typeof(Joystick))).opacity = 0.1f;
            if ((this.tracklevel >= 3))
                ((Joystick) ((Component) this.hard).GetComponent
                    (typeof(Joystick))).opacity = 0.7f;
            else
                ((Joystick) ((Component) this.hard).GetComponent
                    (typeof(Joystick))).opacity = 0.1f;
        }
    }

    public void setdifficulty(string track) {
        this.actualtrack = track;
        // GetInt returns 0 for a track with no saved entry, leaving only easy unlocked.
        this.tracklevel = PlayerPrefs.GetInt(track);
        // Disables every joystick before the buttons are shown, then re-enables only easy, medium
        // and hard.
        this.disablejoystick();
        this.easy.gameObject.active = true;
        this.medium.gameObject.active = true;
        this.hard.gameObject.active = true;
        this.back.active = true;
        for (int i = 0; i < this.backbutton.Length; ++i)
            this.backbutton[i].active = true;
    }

    /// <summary>
    /// Resets and disables every Joystick, then clears and re-enables the three difficulty buttons;
    /// the order matters because the loop disables them too.
    /// </summary>
    public void disablejoystick() {
        Joystick[] components = (Joystick[]) UnityEngine.Object.FindObjectsOfType(typeof (Joystick));
        for (int index = 0; index < components.Length; ++index) {
            components[index].ResetJoystick();
            components[index].enabled = false;
        }
        ((Joystick) ((Component) this.easy).GetComponent(typeof(Joystick)))
        .tapCount = 0;
        ((Joystick) ((Component) this.medium).GetComponent(typeof(Joystick)))
        .tapCount = 0;
        ((Joystick) ((Component) this.hard).GetComponent(typeof(Joystick)))
        .tapCount = 0;
        ((UnityEngine.Behaviour) (Joystick)
            ((Component) this.easy).GetComponent(typeof(Joystick))).enabled = true;
        ((UnityEngine.Behaviour) (Joystick)
            ((Component) this.medium).GetComponent(typeof(Joystick))).enabled = true;
        ((UnityEngine.Behaviour) (Joystick)
            ((Component) this.hard).GetComponent(typeof(Joystick))).enabled = true;
    }

    /// <summary>
    /// Re-enables and resets every Joystick in the scene, including ones this picker never
    /// disabled.
    /// </summary>
    public void enablejoystick() {
        Joystick[] components = (Joystick[]) UnityEngine.Object.FindObjectsOfType(typeof (Joystick));
        for (int index = 0; index < components.Length; ++index) {
            components[index].enabled = true;
            components[index].ResetJoystick();
        }
    }

    /// <summary>
    /// actualtrack and tracklevel are kept, so Update can reopen the picker for the same track.
    /// </summary>
    public void hide() {
        this.enablejoystick();
        this.easy.gameObject.active = false;
        this.medium.gameObject.active = false;
        this.hard.gameObject.active = false;
        for (int i = 0; i < this.backbutton.Length; ++i)
            this.backbutton[i].active = false;
        this.back.active = false;
    }
}
