/*
 * Holds the car prefabs that carsettings instantiates by index.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class carlist : MonoBehaviour
{
    public GameObject[] cars;

    public virtual void Main()
    {
    }
}
