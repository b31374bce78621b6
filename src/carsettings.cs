/*
 * Builds the visible car under this object. It instantiates a prefab from the "/carlist" object by
 * index, copies upgrade levels into its carcontrol component, and swaps the paint texture. The
 * offline player and the menu car read their choices from PlayerPrefs; other offline cars derive
 * levels from difficulty; networked ones keep serialized values. Awake loads only when not
 * networked, and burn later swaps the paint for a damaged texture.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class carsettings : MonoBehaviour
{
	private Material defaultcolor;
	private Material color;
	/// <summary>
	/// The instantiated car's name, with Instantiate's "(Clone)" suffix, used as the PlayerPrefs
	/// key prefix.
	/// </summary>
	private object carname;
	public int motorindex;
	public int speedindex;
	public int damageindex;
	public int brakeindex;
	public int colorindex;
	public string rider;
	public int carindex;
	private int curcarindex;
	public Color mappointcolor;
	public GameObject[] parts;
	private carcontrol controlscript;
	public GameObject makecar;
	/// <summary>
	/// Lets the menu car read "selectedcar" only on its first load.
	/// </summary>
	private bool firstload;

	public carsettings()
	{
		rider = "noname";
		firstload = true;
	}

	public virtual void Awake()
	{
		if (Network.peerType != NetworkPeerType.Disconnected)
			return;
		loadcar();
	}

	public virtual void Update()
	{
	}

	public virtual void burn(Material brokencolor)
	{
		print("buum");
		Transform lastChild = null;
		// The loop leaves lastChild as the final child.
		foreach (Transform child in transform)
		{
			lastChild = child;
		}
		GameObject mp;
		mp = lastChild.Find("mappoint").gameObject;
		if ((bool)mp)
			mp.renderer.material.SetColor("_Color", new Color(0, 0, 0, 1));
		foreach (Transform part in makecar.transform)
		{
			GameObject cgo;
			cgo = part.gameObject;
			if ((bool)cgo.renderer)
			{
				int index;
				index = 0;
				Material[] materialsArray;
				materialsArray = cgo.renderer.materials;
				int count;
				// Textures are compared by reference, so only materials still using the chosen
				// paint change.
				for (count = materialsArray.Length; index < count; index++)
					if (materialsArray[index].GetTexture("_MainTex") == color.GetTexture("_MainTex"))
						materialsArray[index].SetTexture("_MainTex", brokencolor.GetTexture("_MainTex"));
			}
		}
	}

	public virtual void loadcar()
	{
		// Destroy is deferred to the end of the frame, so old children still exist during the rest
		// of this call.
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
		// && binds tighter: the offline "player" always reads "selectedcar", and "menucar" reads
		// it only on first load.
		if (Network.peerType == NetworkPeerType.Disconnected && transform.name == "player" || transform.name == "menucar" && firstload)
		{
			curcarindex = PlayerPrefs.GetInt("selectedcar");
			carindex = curcarindex;
		}
		else
			curcarindex = carindex;
		carlist cars = (carlist)GameObject.Find("/carlist").GetComponent(typeof(carlist));
		makecar = (GameObject)UnityEngine.Object.Instantiate(cars.cars[curcarindex], transform.position, transform.rotation);
		makecar.transform.parent = transform;
		carname = makecar.name;
		// Here "menucar" always reads its upgrades, even after the first load.
		if (Network.peerType == NetworkPeerType.Disconnected && transform.name == "player" || transform.name == "menucar")
		{
			motorindex = PlayerPrefs.GetInt(Boo.Lang.Runtime.RuntimeServices.op_Addition(carname, "motor"));
			speedindex = PlayerPrefs.GetInt(Boo.Lang.Runtime.RuntimeServices.op_Addition(carname, "speed"));
			damageindex = PlayerPrefs.GetInt(Boo.Lang.Runtime.RuntimeServices.op_Addition(carname, "damage"));
			brakeindex = PlayerPrefs.GetInt(Boo.Lang.Runtime.RuntimeServices.op_Addition(carname, "brake"));
			colorindex = PlayerPrefs.GetInt(Boo.Lang.Runtime.RuntimeServices.op_Addition(carname, "color"));
		}
		else
		{
			// Offline opponents use difficulty 1 → 2, 2 → 3, anything else → 0; colorindex is left
			// as is.
			if (Network.peerType == NetworkPeerType.Disconnected)
			{
				int dif;
				dif = 0;
				if (PlayerPrefs.GetInt("actualdifficulty") == 1)
					dif = 2;
				if (PlayerPrefs.GetInt("actualdifficulty") == 2)
					dif = 3;
				motorindex = dif;
				speedindex = dif;
				damageindex = dif;
				brakeindex = dif;
			}
		}
		controlscript = (carcontrol)makecar.gameObject.GetComponent(typeof(carcontrol));
		// Every index is used directly into the Param arrays, so each must be in range.
		defaultcolor = controlscript.ParamColors[0];
		color = controlscript.ParamColors[colorindex];
		controlscript.motor_max = controlscript.ParamMotor[motorindex];
		controlscript.speed_max = controlscript.ParamSpeed_max[speedindex];
		// Offline "opnt" cars get 70% of the damage limit, truncated: 100 becomes 70.
		if (transform.name == "opnt" && Network.peerType == NetworkPeerType.Disconnected)
			controlscript.damage_max = (int)(0.7f * controlscript.ParamDamage_max[damageindex]);
		else
			controlscript.damage_max = controlscript.ParamDamage_max[damageindex];
		controlscript.brake_max = controlscript.ParamBrake_max[brakeindex];
		GameObject mp;
		mp = makecar.transform.Find("mappoint").gameObject;
		foreach (Transform part in makecar.transform)
		{
			GameObject cgo;
			cgo = part.gameObject;
			if ((bool)cgo.renderer)
			{
				int index;
				index = 0;
				Material[] materialsCar;
				materialsCar = cgo.renderer.materials;
				while (index < materialsCar.Length)
				{
					Texture tex;
					tex = materialsCar[index].GetTexture("_MainTex");
					// Only the default paint is swapped, so colorindex 0 leaves the car unchanged.
					if ((bool)tex && tex == defaultcolor.GetTexture("_MainTex"))
						materialsCar[index].SetTexture("_MainTex", color.GetTexture("_MainTex"));
					index++;
				}
			}
		}
		if ((bool)mp)
			mp.renderer.material.SetColor("_Color", mappointcolor);
		firstload = false;
	}

	public virtual void Main()
	{
	}
}
