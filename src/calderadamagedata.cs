/*
 * Unity component holding two public, untyped UnityScript arrays and no behaviour.
 */
using UnityEngine;

[System.Serializable]

public partial class calderadamagedata : MonoBehaviour
{
	public	UnityScript.Lang.Array range;
	public	UnityScript.Lang.Array crashedmesh;
}
