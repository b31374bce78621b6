/*
 * Drives a turret that aims at a cycling list of targets and fires missiles on a timer. Update
 * accumulates timetonext. Past 0.8 s it reloads, spawning a missile that is pinned to the barrel
 * while reloaded. Past time (10 s) it launches that missile and resets the timer. Each reload also
 * advances the target, aiming at the last child of the chosen transform. The barrel's pitch is
 * capped and its yaw turns toward the target at 100 degrees per second, with the base following 90
 * degrees behind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class cannon : MonoBehaviour
{

	public Transform rotatey;

	public Transform rotatex;

	public Transform target;

	public Transform[] targets;

	private int curtarget;

	public GameObject missile;

	public float time;

	public int force;

	public Collider[] parentformissile;

	public float timetonext;

	private GameObject currentmissile;

	private GameObject shootedmissile;

	private bool reloaded;

	private float lastrotate;

	public cannon()
	{
		time = 10f;
		force = 1000;
	}

	public virtual void Start()
	{
		nexttarget();
		reload();
	}

	public virtual void Update()
	{
		timetonext += Time.deltaTime;
		if (timetonext > time)
		{
			shoot();
		}
		if (timetonext > 0.8f && !reloaded)
		{
			reload();
		}
		if ((bool)currentmissile && reloaded)
		{
			currentmissile.transform.position = rotatex.transform.position;
			currentmissile.transform.rotation = rotatex.transform.rotation;
		}
		rotatex.LookAt(target);
		// The pitch is read as a signed angle, so 350 counts as -10 and is left alone, while
		// anything above 10 is clamped to 10.
		if (Mathf.DeltaAngle(0, rotatex.localEulerAngles.x) > 10)
		{
			Vector3 vector = rotatex.localEulerAngles;
			vector.x = 10f;
			rotatex.localEulerAngles = vector;
		}
		Vector3 angles = rotatex.eulerAngles;
		angles.y = Mathf.MoveTowardsAngle(lastrotate, rotatex.eulerAngles.y, 100 * Time.deltaTime);
		rotatex.eulerAngles = angles;
		lastrotate = rotatex.eulerAngles.y;
		Vector3 eulerAngles = rotatey.eulerAngles;
		eulerAngles.y = rotatex.eulerAngles.y - 90f;
		rotatey.eulerAngles = eulerAngles;
	}

	public virtual void getchild(object targeted)
	{
		// Leaves target as the last child of the given transform, or unchanged if it has no
		// children.
		foreach (Transform child in (IEnumerable)targeted)
		{
			target = child;
		}
	}

	public virtual void shoot()
	{
		shootedmissile = currentmissile;
		for (int i = 0; i < parentformissile.Length; i++)
		{
			parentformissile[i].enabled = false;
		}
		shootedmissile.transform.LookAt(target);
		currentmissile.transform.position = rotatex.transform.position + new Vector3(0f, -0.2f, 0f);
		currentmissile.transform.rotation = rotatex.transform.rotation;
		// The fired missile's gravity is switched on only at the next reload.
		shootedmissile.rigidbody.AddRelativeForce(new Vector3(0f, 0.01f, 1f) * force, ForceMode.Acceleration);
		timetonext = 0f;
		reloaded = false;
	}

	public virtual void reload()
	{
		reloaded = true;
		for (int i = 0; i < parentformissile.Length; i++)
		{
			parentformissile[i].enabled = true;
		}
		currentmissile = (GameObject)Instantiate(missile, rotatex.position, rotatex.rotation);
		if (shootedmissile)
		{
			shootedmissile.rigidbody.useGravity = true;
		}
		nexttarget();
	}

	public virtual void nexttarget()
	{
		// Incrementing before reading means the first pick is index 1, wrapping to 0 after the
		// last entry.
		curtarget++;
		if (curtarget == targets.Length)
		{
			curtarget = 0;
		}
		getchild(targets[curtarget]);
	}
}
