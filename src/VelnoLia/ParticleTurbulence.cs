/*
 * Each frame, while the attached particle system is playing, it copies the live particles into a
 * reusable buffer, shifts each particle's position by Perlin noise, and writes them back. The
 * buffer is sized to maxParticles and rebuilt whenever that value changes. ExecuteInEditMode makes
 * this run in the editor as well.
 */
using UnityEngine;

namespace VelnoLia
{
	[RequireComponent(typeof(ParticleSystem))]
	[ExecuteInEditMode]
	public class ParticleTurbulence : MonoBehaviour
	{
		// Usage: attach to a particle system and calls to update will add turbulence to the particle velocities
		private ParticleSystem system;
		/// <summary>
		/// A reused buffer, so no particle array is allocated per frame except when maxParticles
		/// changes.
		/// </summary>
		private ParticleSystem.Particle[] particles;

		[Tooltip("Frequency of the turbulence field")]
		public
		float frequency = 0.5f;

		[Tooltip("Amount particles are affected by turbulence")]
		public
		float amplitude = 10f;

		[Tooltip("Speed at which the turbulence field changes over time")]
		public
		float evolutionSpeed = 1f;

		// Use this for initialization
		void Start ()
		{
			system = GetComponent<ParticleSystem> ();
			particles = new ParticleSystem.Particle[system.maxParticles];
		}

		// Update is called once per frame
		void Update ()
		{
			// Fetched again here so that Update still works if Start has not set the component or
			// the buffer.
			if (system == null) {
				system = GetComponent<ParticleSystem> ();
			}
			if (particles == null || system.maxParticles != particles.Length) {
				particles = new ParticleSystem.Particle[system.maxParticles];
			}
			if (system.isPlaying) {
				// GetParticles returns how many live particles it copied, and only that many
				// leading entries are valid and passed on.
				int count = system.GetParticles (particles);
				UpdateParticles (particles, count);
				system.SetParticles (particles, count);
			}
		}

		// Applies turbulence to the given particle list
		protected virtual void UpdateParticles (ParticleSystem.Particle[] particles, int particleCount)
		{
			// Noise is sampled at (position + evolutionSpeed*time on every axis) * frequency, and
			// each axis uses the other two coordinates as its 2D input. Subtracting 0.5 centres
			// the push around zero, and deltaTime scales it per frame. For example, amplitude 10
			// and deltaTime 0.02 give scaledAmplitude 0.2, so a noise value of 0.75 moves that
			// axis by 0.05.
			float deltaTime = Time.deltaTime;
			float time = Time.time;
			Vector3 timeOffset = evolutionSpeed * time * Vector3.one;
			float scaledAmplitude = amplitude * deltaTime;
		
			for (int i = 0; i < particleCount; ++i) {
				// p is a struct copy, so the new position is written back through particles[i] to
				// land in the buffer.
				ParticleSystem.Particle p = particles [i];

				Vector3 pos = p.position;
				Vector3 offset = (pos + timeOffset) * frequency;
			
				pos.x += scaledAmplitude * (Mathf.PerlinNoise (offset.y, offset.z) - 0.5f);
				pos.y += scaledAmplitude * (Mathf.PerlinNoise (offset.z, offset.x) - 0.5f);
				pos.z += scaledAmplitude * (Mathf.PerlinNoise (offset.x, offset.y) - 0.5f);
				particles [i].position = pos;
			
			}
		}
	}
}
