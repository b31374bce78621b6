/*
 * Rescales a GUITexture's pixel inset once, in Start, from a 1280x720 layout to the current
 * screen. By default both axes divide by the width ratio; refy uses the height ratio, and
 * proportions false, which overrides refy, scales each axis by its own ratio. On a 640 wide screen
 * scaleX is 2, so inset x 100 becomes 50.
 */
using System;
using UnityEngine;

[Serializable]
public class guiautosize : MonoBehaviour
{
    public bool reverseX;
    public bool reverseY;
    public bool proportions;
    public bool refy;

    public guiautosize() {
        this.proportions = true;
    }

    public void Start() {
        float scaleX = 1280f / Screen.width;
        float scaleY = scaleX;
        if (this.refy) {
            scaleX = 720f / Screen.height;
            scaleY = scaleX;
        }
        if (!this.proportions) {
            scaleX = 1280f / Screen.width;
            scaleY = 720f / Screen.height;
        }
        Rect inset = this.guiTexture.pixelInset;
        inset.x = inset.x / scaleX;
        this.guiTexture.pixelInset = inset;
        inset = this.guiTexture.pixelInset;
        inset.y = inset.y / scaleY;
        this.guiTexture.pixelInset = inset;
        inset = this.guiTexture.pixelInset;
        inset.width = inset.width / scaleX;
        this.guiTexture.pixelInset = inset;
        inset = this.guiTexture.pixelInset;
        inset.height = inset.height / scaleY;
        this.guiTexture.pixelInset = inset;
        // Measures the offset from the right edge instead: x = screen width - x - width.
        if (this.reverseX) {
            inset = this.guiTexture.pixelInset;
            inset.x = Screen.width - inset.x - inset.width;
            this.guiTexture.pixelInset = inset;
        }
        if (this.reverseY) {
            inset = this.guiTexture.pixelInset;
            inset.y = Screen.height - inset.y - inset.height;
            this.guiTexture.pixelInset = inset;
        }
    }

    public void Update() {
    }
}
