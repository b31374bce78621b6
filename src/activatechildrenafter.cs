/*
 * Once the level has run for timewhenstart seconds (5 by default), switches on every direct child
 * a single time, guarded by started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class activatechildrenafter : MonoBehaviour
{
	public int timewhenstart;

	private bool started;

	public activatechildrenafter()
	{
		timewhenstart = 5;
	}

	public virtual void Update()
	{
		if (!(Time.timeSinceLevelLoad < (float)timewhenstart) && !started)
		{
			started = true;
			foreach (Transform child in transform)
			{
				child.gameObject.active = true;
			}
		}
	}
}
