// Stand-in for the Unity engine (UnityEngine), not the engine: a ParticleSystem that only keeps
// its emission settings and whether it is playing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			ParticleSystem p = (ParticleSystem)source;
			enableEmission = p.enableEmission;
			emissionRate = p.emissionRate;
		}
	}
}
