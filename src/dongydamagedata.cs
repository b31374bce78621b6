/*
 * Serializable Unity component storing only two untyped UnityScript arrays, with no behavior.
 */
using UnityEngine;

[System.Serializable]
public partial class dongydamagedata : UnityEngine.MonoBehaviour {

    public UnityScript.Lang.Array range;
    public UnityScript.Lang.Array crashedmesh;
}
