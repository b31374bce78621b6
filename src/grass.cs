/*
 * Each frame sets this object's yaw to the camera's yaw plus 180 degrees, keeping its x and z
 * angles.
 */
using System;
using UnityEngine;

[Serializable]
public class grass : MonoBehaviour
{
    public Transform maincamera;

    public void Start() {
    }

    public void Update() {
        float y = maincamera.eulerAngles.y + 180;
        Vector3 angles = this.transform.eulerAngles;
        angles.y = y;
        this.transform.eulerAngles = angles;
    }
}
