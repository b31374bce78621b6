/*
 * Each frame snaps this object's x and z to the followed object's position rounded to a 4-unit
 * grid, leaving y alone; x 9.3 gives Round(2.325) * 4 = 8.
 */
using System;
using UnityEngine;

[Serializable]
public class grassmain : MonoBehaviour
{
    public GameObject followobject;

    public void Start() {
    }

    public void Update() {
        float x = Mathf.Round(followobject.transform.position.x / 4) * 4;
        Vector3 position = this.transform.position;
        position.x = x;
        this.transform.position = position;
        float z = Mathf.Round(followobject.transform.position.z / 4) * 4;
        position = this.transform.position;
        position.z = z;
        this.transform.position = position;
    }
}
