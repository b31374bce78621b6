/*
 * Unity component that exposes two public, untyped UnityScript Array fields.
 */
using UnityScript.Lang;

[System.Serializable]
public partial class caroldamagedata : UnityEngine.MonoBehaviour
{
	public Array range;
	public Array crashedmesh;
}
