/*
 * Groups per-player fields with no logic: a name and NetworkPlayer, status flags, a damage value,
 * position, rotation, velocity and input values, integer selection indexes, a car GameObject with
 * its carcontrol, and timing values.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerInformation
{
	public string playerName;

	public NetworkPlayer player;

	public bool disabled;

	public float actualdamage;

	public Vector3 position;

	public Quaternion rotation;

	public float motor;

	public float steer;

	public Vector3 velocity;

	public bool loaded;

	public bool carloaded;

	public bool ready;

	public int car;

	public int motorindex;

	public int speedindex;

	public int damageindex;

	public int brakeindex;

	public int colorindex;

	public GameObject carobject;

	public carcontrol carcontrol;

	public float lastupdate;

	public float timetomove;

	public Vector3 newposition;
}
