/*
 * Plays the particle system at a list index through the instance whose Awake ran last.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
	static ParticleManager instance;

	public List<ParticleSystem> Particles;

	private void Awake()
	{
		instance = this;
	}

	public static void SpawnParticles(int index)
	{
		instance.Particles[index].Play();
	}
}
