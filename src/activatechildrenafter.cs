using System;
using System.Collections;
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
			IEnumerator enumerator = ((IEnumerable)transform).GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Transform child = (Transform)enumerator.Current;
					child.gameObject.active = true;
				}
			}
			finally
			{
			}
		}
	}
}
