// Stand-in for Unity's navigation (UnityEngine.AI; the engine is not on this machine): there is no
// nav mesh, a NavMeshAgent walks straight to its destination at its speed on the frame loop
// (StandIn.Simulation) and stops at its stopping distance.
namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		Vector3? m_Destination;
		bool m_Stopped;

		public Vector3 velocity { get; set; }
		public float remainingDistance { get { return m_Destination.HasValue ? Vector3.Distance(transform.position, m_Destination.Value) : 0f; } }

		public bool SetDestination(Vector3 target) { m_Destination = target; return true; }
		public void Stop() { m_Stopped = true; }

		internal void Step(float dt)
		{
			float left = remainingDistance - stoppingDistance;
			if (m_Stopped || left <= 0 || dt <= 0) { velocity = Vector3.zero; return; }
			Vector3 dir = (m_Destination.Value - transform.position).normalized;
			Vector3 move = dir * Mathf.Min(speed * dt, left);
			transform.position += move;
			velocity = move / dt;
			if (dir.x != 0 || dir.z != 0) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
		}
	}
}
