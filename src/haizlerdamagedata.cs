/*
 * Unity component holding two untyped UnityScript arrays, with no logic.
 */
using System;
using UnityEngine;

[Serializable]
public partial class haizlerdamagedata : MonoBehaviour {

    /// <summary>
    /// Elements are stored as object, so readers must cast them.
    /// </summary>
    public UnityScript.Lang.Array range;
    public UnityScript.Lang.Array crashedmesh;
}
