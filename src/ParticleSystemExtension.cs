/*
 * Extension methods that switch a particle system's emission on or off and read or set its
 * constant emission rate.
 */
using UnityEngine;

public static class ParticleSystemExtension
{
	public static void EnableEmission(this ParticleSystem particleSystem, bool enabled)
	{
		var emissionModule = particleSystem.emission;
		emissionModule.enabled = enabled;
	}
	
	public static float GetEmissionRate(this ParticleSystem particleSystem)
	{
		var emissionModule = particleSystem.emission;
		return emissionModule.rate.constantMax;
	}
	
	public static void SetEmissionRate(this ParticleSystem particleSystem, float emissionRate)
	{
		var emissionModule = particleSystem.emission;
		// The rate is a struct copy, so it must be changed and assigned back, or the new rate is
		// lost.
		var emission = emissionModule.rate;
		emission.constantMax = emissionRate;
		emissionModule.rate = emission;
	}
}
