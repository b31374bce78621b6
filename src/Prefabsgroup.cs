/*
 * Serializable holder that groups four GameObject references so they can be set together.
 */
using System;
using UnityEngine;

[Serializable]
public class Prefabsgroup
{
	public GameObject detonationprefab;

	public GameObject fireprefab;

	public GameObject detwheelprefab;

	public GameObject addpoints;

	public Prefabsgroup()
	{
	}
}
