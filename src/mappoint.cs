/*
 * Every frame writes zero into the x and z components of the world rotation quaternion, then into
 * the y component of the local rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class mappoint : MonoBehaviour
{
    public void Update() {
        Quaternion rotation = this.transform.rotation;
        rotation.x = 0;
        this.transform.rotation = rotation;
        rotation = this.transform.rotation;
        rotation.z = 0;
        this.transform.rotation = rotation;
        Quaternion localRotation = this.transform.localRotation;
        localRotation.y = 0;
        this.transform.localRotation = localRotation;
    }
}
