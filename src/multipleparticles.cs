using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = System.Array;

[Serializable]
public class multipleparticles : MonoBehaviour
{
	public ParticleEmitter[] particles;

	public virtual void Update ()
	{
		bool emit = particleEmitter.emit;
		int particle_enumerator = 0;
		ParticleEmitter[] particles0 = particles;
		for (int particle_enumerator_0 = ((Array)(particles0)).Length; particle_enumerator < particle_enumerator_0; particle_enumerator++) {
			particles0[particle_enumerator].emit = emit;
		}
	}

	public virtual void Main ()
	{
	}
	
}
