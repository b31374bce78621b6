/*
 * Declares a component with no fields and only an empty Main.
 */
using System;
using UnityEngine;

[Serializable]
public class effectdisable : MonoBehaviour
{
	public effectdisable()
	{
	}

	public virtual void Main()
	{
	}
}
