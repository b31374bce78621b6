/*
 * Removes its GameObject destroyTime seconds after Start, 20 by default.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class destroy : MonoBehaviour
{
	public int destroyTime;

	public destroy()
	{
		destroyTime = 20;
	}

	public virtual void Start()
	{
		UnityEngine.Object.Destroy(gameObject, destroyTime);
	}

	public virtual void Main()
	{
	}
}
