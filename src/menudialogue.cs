/*
 * Runs a modal dialogue of text plus ok, buy and cancel buttons, reporting the outcome in the
 * status string. confirmbuy, confirm and info show the text with buy and cancel, ok and cancel, or
 * ok alone, set status to "wait" and disable every other Joystick in the scene. Update polls the
 * three buttons; a tap records "ok", "buy" or "cancel" and calls hide, which re-enables all
 * joysticks. Status keeps that answer for other scripts to read until the next dialogue opens.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class menudialogue : MonoBehaviour
{
    /// <summary>
    /// While "false", Update ignores button taps.
    /// </summary>
    public string status;
    public GameObject ok;
    public GameObject buy;
    public GameObject cancel;
    public GameObject guitext;
    public GameObject back;
    public bool wait;

    public menudialogue() {
        this.status = "false";
    }

    public void Update() {
        // Prints a debug message every frame while the status on the object named dialogue is buy
        // or cancel.
        menudialogue menudialogue =
            (menudialogue) GameObject.Find("dialogue").GetComponent("menudialogue");
        if ((menudialogue.status == "buy"))
            print("koupil si me!!!");
        if ((menudialogue.status == "cancel"))
            print("nekoupil si me!!!");
        // A tap counts only at exactly 1 and is cleared once read; if several buttons read 1 in
        // one frame, later checks overwrite status, cancel last.
        if ((((Joystick) this.ok.GetComponent(typeof (Joystick))).tapCount == 1 &&
             (this.status != "false"))) {
            this.status = "ok";
            ((Joystick) this.ok.GetComponent(typeof (Joystick))).tapCount = 0;
            this.hide();
        }
        if ((((Joystick) this.buy.GetComponent(typeof (Joystick))).tapCount == 1 &&
             (this.status != "false"))) {
            this.status = "buy";
            ((Joystick) this.buy.GetComponent(typeof (Joystick))).tapCount = 0;
            this.hide();
        }
        if ((((Joystick) this.cancel.GetComponent(typeof (Joystick))).tapCount == 1 &&
             (this.status != "false"))) {
            this.status = "cancel";
            ((Joystick) this.cancel.GetComponent(typeof (Joystick))).tapCount = 0;
            this.hide();
        }
    }

    /// <summary>
    /// The text argument is converted to a string for the label.
    /// </summary>
    public void confirmbuy(object text) {
        this.disablejoystick();
        this.status = "wait";
        this.buy.active = true;
        this.cancel.active = true;
        this.back.active = true;
        this.guitext.guiText.text = RuntimeServices.Coerce(text, typeof (string)) as string;
    }

    public void confirm(object text) {
        this.disablejoystick();
        this.status = "wait";
        this.ok.active = true;
        this.cancel.active = true;
        this.back.active = true;
        this.guitext.guiText.text = RuntimeServices.Coerce(text, typeof (string)) as string;
    }

    public void info(object text) {
        this.disablejoystick();
        this.status = "wait";
        this.ok.active = true;
        this.back.active = true;
        this.guitext.guiText.text = RuntimeServices.Coerce(text, typeof (string)) as string;
    }

    /// <summary>
    /// Hides every dialogue part, whichever variant was shown, and logs the time and final status.
    /// </summary>
    public void hide() {
        this.enablejoystick();
        this.buy.active = false;
        this.ok.active = false;
        this.back.active = false;
        this.guitext.active = false;
        this.cancel.active = false;
        print((Time.time + " - " + this.status));
    }

    /// <summary>
    /// The loop also disables the dialogue buttons, so they are cleared and re-enabled after it.
    /// </summary>
    public void disablejoystick() {
        Joystick[] components = (Joystick[]) UnityEngine.Object.FindObjectsOfType(typeof (Joystick));
        for (int index = 0; index < components.Length; ++index) {
            components[index].ResetJoystick();
            components[index].enabled = false;
        }
        ((Joystick) this.buy.GetComponent(typeof (Joystick))).tapCount = 0;
        ((Joystick) this.cancel.GetComponent(typeof (Joystick))).tapCount = 0;
        ((Joystick) this.ok.GetComponent(typeof (Joystick))).tapCount = 0;
        ((Joystick) this.buy.GetComponent(typeof (Joystick))).enabled = true;
        ((Joystick) this.cancel.GetComponent(typeof (Joystick))).enabled = true;
        ((Joystick) this.ok.GetComponent(typeof (Joystick))).enabled = true;
        this.guitext.active = true;
    }

    /// <summary>
    /// Enables, then resets, every Joystick in the scene.
    /// </summary>
    public void enablejoystick() {
        Joystick[] components = (Joystick[]) UnityEngine.Object.FindObjectsOfType(typeof (Joystick));
        for (int index = 0; index < components.Length; ++index) {
            components[index].enabled = true;
            components[index].ResetJoystick();
        }
    }
}
