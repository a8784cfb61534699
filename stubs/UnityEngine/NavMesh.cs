// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>A path (nothing reads its corner points).</summary>
	public class NavMeshPath
	{
	}

	/// <summary>The result of a navigation-mesh query.</summary>
	public struct NavMeshHit
	{
		public Vector3 position;
	}

	/// <summary>The navigation mesh. The stand-in has no mesh: all space is open, so a point samples as itself
	/// and every path is the straight line.</summary>
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = sourcePosition;
			return true;
		}
	}

	/// <summary>A walker on the navigation mesh: the values the code sets and reads, and the path it is given.
	/// It does not move the object by itself; paths are straight lines.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public bool updatePosition = true;
		public bool updateRotation = true;

		Vector3 m_Destination;
		NavMeshPath m_Path;

		/// <summary>Where the agent is going.</summary>
		public Vector3 destination
		{
			get { return m_Destination; }
		}

		/// <summary>Records the target and the straight path to it from where the object stands.</summary>
		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_Path = new NavMeshPath();
			return true;
		}

		/// <summary>The path being followed, or null.</summary>
		public NavMeshPath path
		{
			get { return m_Path; }
		}

		/// <summary>Whether target can be reached: all space is open, so it always can.</summary>
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			return true;
		}

		/// <summary>Holds the agent where it is, keeping its path. The stand-in's agent never moves, so there
		/// is nothing to hold.</summary>
		public void Stop()
		{
		}

		/// <summary>Lets a held agent go on; see Stop.</summary>
		public void Resume()
		{
		}

		/// <summary>Drops the path; the destination becomes where the object stands.</summary>
		public void ResetPath()
		{
			m_Path = null;
			m_Destination = transform.position;
		}
	}
}
