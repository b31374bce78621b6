/*
 * Copies the emit setting of this object's particle emitter to every emitter in particles each
 * frame, so they all start and stop together.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class multipleparticles : MonoBehaviour
{
	public ParticleEmitter[] particles;

	public virtual void Update ()
	{
		bool emit = particleEmitter.emit;
		foreach (ParticleEmitter particle in particles) {
			particle.emit = emit;
		}
	}

	public virtual void Main ()
	{
	}
	
}
