// Stand-in for UnityEngine.AI (engine): there is no baked navigation mesh, so every position counts as on it and paths are straight lines; the agent keeps its state.
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public class NavMeshPath
	{
		internal Vector3[] m_corners = new Vector3[0];
		public Vector3[] corners { get { return (Vector3[])m_corners.Clone(); } }
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
		public void ClearCorners() { m_corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		/// <summary>
		/// Always succeeds at the source position and ignores maxDistance and areaMask. Unity
		/// returns false when no mesh point lies within maxDistance.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = areaMask, hit = true };
			return true;
		}

		/// <summary>
		/// This always gives a complete two-corner straight path, whereas Unity can give a partial
		/// or invalid path.
		/// </summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.m_corners = new[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}

	public class NavMeshLink : Behaviour
	{
		public Vector3 startPoint { get; set; }
		public Vector3 endPoint { get; set; }
	}

	public class OffMeshLink : Behaviour
	{
		public Transform startTransform { get; set; }
		public Transform endTransform { get; set; }
	}

	public struct OffMeshLinkData
	{
		public bool valid { get; internal set; }
		public OffMeshLink offMeshLink { get; internal set; }
		public Vector3 startPos { get; internal set; }
		public Vector3 endPos { get; internal set; }
	}

	public class NavMeshAgent : Behaviour
	{
		NavMeshPath m_path = new NavMeshPath();
		Vector3 m_destination;
		Vector3? m_nextPosition;

		public float speed { get; set; } = 3.5f;
		public float radius { get; set; } = 0.5f;
		public float stoppingDistance { get; set; }
		public int areaMask { get; set; } = NavMesh.AllAreas;
		public bool updatePosition { get; set; } = true;
		public bool isStopped { get; set; }
		public bool isOnNavMesh { get { return isActiveAndEnabled; } }
		public bool isOnOffMeshLink { get { return false; } }
		public OffMeshLinkData currentOffMeshLinkData { get { return new OffMeshLinkData(); } }
		public OffMeshLinkData nextOffMeshLinkData { get { return new OffMeshLinkData(); } }
		public void CompleteOffMeshLink() { }

		public Vector3 nextPosition { get { return m_nextPosition ?? transform.position; } set { m_nextPosition = value; } }
		public Vector3 destination { get { return hasPath ? m_destination : nextPosition; } set { SetDestination(value); } }
		public bool hasPath { get { return m_path.status == NavMeshPathStatus.PathComplete; } }
		public NavMeshPath path { get { return m_path; } }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(nextPosition, m_destination) : 0f; } }

		// Straight towards the destination at full speed until within the stopping distance.
		public Vector3 desiredVelocity
		{
			get
			{
				if (!hasPath || isStopped || !isActiveAndEnabled) return Vector3.zero;
				Vector3 d = m_destination - nextPosition;
				return d.magnitude <= Mathf.Max(stoppingDistance, 0.01f) ? Vector3.zero : d.normalized * speed;
			}
		}
		public Vector3 velocity { get { return desiredVelocity; } }

		public bool SetDestination(Vector3 target)
		{
			if (!isOnNavMesh) return false;
			m_destination = target;
			m_path = new NavMeshPath();
			NavMesh.CalculatePath(nextPosition, target, areaMask, m_path);
			return true;
		}
		public void ResetPath() { m_path = new NavMeshPath(); }
		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			m_nextPosition = newPosition;
			return true;
		}
	}
}
