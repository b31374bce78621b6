/*
 * Per-object flags, true by default; effectSpark reads spark from objects it hits.
 */
using System;
using UnityEngine;

[Serializable]
public class effectSettings : MonoBehaviour
{
	public bool spark;

	public bool skid;

	public effectSettings()
	{
		spark = true;
		skid = true;
	}

	public virtual void Main()
	{
	}
}
