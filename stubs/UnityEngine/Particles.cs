// Stand-in for Unity's ParticleSystem: holds its settings and play state; no particle is simulated, so none is ever alive.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 5f;
		public float playbackSpeed = 1f;
		private bool m_Playing;

		public bool isPlaying { get { return m_Playing; } }
		public bool isStopped { get { return !m_Playing; } }
		public bool IsAlive() { return false; }
		public bool IsAlive(bool withChildren) { return false; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { m_Playing = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_Playing = false; }
		public void Simulate(float t) { }
		public void Simulate(float t, bool withChildren) { }
		public void Simulate(float t, bool withChildren, bool restart) { }
	}
}
