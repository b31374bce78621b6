/*
 * Glides the camera along a loop of waypoints while always facing look. Menu mode cycles through
 * position, garage mode through garrageposition; togarrage and tomenu switch loops and multiply
 * speed by 50 until the next waypoint is reached, after which Update returns to the base speed.
 * Start needs at least one entry in position, and tomenu needs at least three.
 */
using System;
using UnityEngine;

[Serializable]
public class menucamera : MonoBehaviour
{
    public Transform look;
    public Transform[] position;
    public Transform[] garrageposition;
    public float speed;
    private float actualspeed;
    public float distToChange;
    private Transform actualposition;
    private int actualpositionnumber;
    public bool garragecamera;

    public menucamera() {
        this.speed = 0.1f;
        this.distToChange = 0.1f;
    }

    public void Start() {
        Application.runInBackground = true;
        this.actualposition = this.position[0];
        this.actualspeed = this.speed;
    }

    public void Update() {
        // t = deltaTime * speed / distance moves the camera a steady speed units per second; speed
        // 0.1 at deltaTime 0.02 covers 0.002 units a frame.
        this.transform.position = Vector3.Lerp(this.transform.position,
            this.actualposition.position,
            Time.deltaTime * this.actualspeed / Vector3.Distance(this.transform.position, this.actualposition.position));
        // Within distToChange the next waypoint of the current loop is taken, wrapping to 0.
        if (Vector3.Distance(this.transform.position,
                 this.actualposition.position) <
            this.distToChange) {
            if (this.garragecamera) {
                ++this.actualpositionnumber;
                if (this.actualpositionnumber >= this.garrageposition.Length)
                    this.actualpositionnumber = 0;
                this.actualposition = this.garrageposition[this.actualpositionnumber];
            } else {
                ++this.actualpositionnumber;
                if (this.actualpositionnumber == this.position.Length)
                    this.actualpositionnumber = 0;
                this.actualposition = this.position[this.actualpositionnumber];
            }
            // Ends the 50x boost.
            this.actualspeed = this.speed;
        }
        this.transform.LookAt(this.look);
    }

    public void togarrage() {
        this.garragecamera = true;
        this.actualspeed = this.speed * 50f;
        this.actualposition = this.garrageposition[0];
        this.actualpositionnumber = 0;
    }

    public void tomenu() {
        this.garragecamera = false;
        this.actualspeed = this.speed * 50f;
        this.actualposition = this.position[2];
        this.actualpositionnumber = 2;
    }
}
