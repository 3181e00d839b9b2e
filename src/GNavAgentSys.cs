/*
 * Wraps a NavMeshAgent found on a root Transform: Create fetches and enables the agent and
 * allocates a path, Release drops both. A destination is first checked with CalculatePath into
 * m_kNavPath and kept in m_kDestPos, then SetDestinationToNav hands it to the agent. The other
 * methods need a successful Create, since they use the agent directly.
 */
using UnityEngine;

public class GNavAgentSys
{
	public const int eMax_NavPosCnt	= 30;

	private bool m_IsCreate		= false;
	private bool m_isMoving		= false;

	public NavMeshAgent	m_kNavAgent	= null;
	public NavMeshPath	m_kNavPath	= null;
	public Vector3		m_kDestPos	= Vector3.zero;
	
	public RaycastHit m_kRHit;
	public Ray m_kRay;
	// ------------------------------------------------//
	// 내부 메소드.
	// ------------------------------------------------//
	bool IsCreate
	{
		get
		{
			return m_IsCreate;
		}
	}



	// ------------------------------------------------//
	// 제어.
	// ------------------------------------------------//
	public bool Create( Transform kRootTrs )
	{
		// A second Create returns false and keeps the first agent.
		if (m_IsCreate)
		{
			return false;
		}

		m_kNavAgent	= kRootTrs.GetComponent< NavMeshAgent >();
		if (m_kNavAgent == null)
		{
			Debug.Log( "GMinePlayerMover::Error::NavMeshAgent가 없습니다.!!");
			return false;
		}
		m_kNavAgent.enabled	= true;

		m_kNavPath				= new NavMeshPath();
		m_IsCreate = true;
		return true;
	}
	


	/// <summary>
	/// Release
	/// </summary>
	public void Release()
	{
		if (m_IsCreate == false)
		{
			return;
		}


		m_kNavAgent		= null;
		m_kNavPath		= null;
		m_IsCreate = false;
	}
	

	/// <summary>
	/// 마우스로 Navigation 이동 위치를 찾는다.
	/// </summary>
	public bool CalMovePosition( Camera kCam, Vector3 kMousePos )
	{
		m_kRay	= Camera.main.ScreenPointToRay( Input.mousePosition );
		// A path is tried only when the ray hits within 100 units; m_kDestPos changes only when
		// that path can be built, and false means the hit point has no path.
		if (GInput.sCalRayCast( ref m_kRay, 100.0f, ref m_kRHit ))
		{
			// Path를 만들고 여부를 확인한다.
			if (m_kNavAgent.CalculatePath( m_kRHit.point, m_kNavPath ) == true)
			{
				m_kDestPos	= m_kRHit.point;
			}
			else
			{
				return false;
			}
		}

		return true;
	}


	public bool CalMovePosition( float fX, float fY, float fZ )
	{
		Vector3 kPos	= new Vector3();
		kPos.x			= fX;
		kPos.y			= fY;
		kPos.z			= fZ;

		if (m_kNavAgent.CalculatePath( kPos, m_kNavPath ) == true)
		{
			m_kDestPos	= kPos;
		}
		else
		{
			return false;
		}

		return true;
	}


	/// <summary>
	/// 현재 이동상태 여부를 알려줍니다.
	/// </summary>
	public void SetMoveing( bool bMoving )
	{
		m_isMoving						= bMoving;
		// With false the agent keeps its state but no longer moves or turns the Transform.
		m_kNavAgent.updatePosition		= bMoving;
		m_kNavAgent.updateRotation		= bMoving;
	}


	/// <summary>
	/// 마우스로 찾는 이동 위치로 Navigation System 호출
	/// </summary>
	public void SetDestinationToNav()
	{
		m_kNavAgent.SetDestination( m_kDestPos );
	}


	/// <summary>
	/// Navigation 호출한다.
	/// </summary>
	public void SetDestinationToNav( Vector3 kDestPos )
	{
		m_kDestPos	= kDestPos;
		m_kNavAgent.SetDestination( m_kDestPos );
	}


	/// <summary>
	/// 이동위치.
	/// </summary>
	public Vector3[] GetNavPositions()
	{
		// Holds the corners from the last CalculatePath call.
		return m_kNavPath.corners;
	}


	/// <summary>
	/// 목적지 까지 도착 했는지 확인한다.
	/// </summary>
	public bool IsArrivalDestination( Vector3 kCurPos )
	{
		// x and z are truncated to ints, which round toward zero: 3.9 and 3.1 both give 3 and
		// match, while 2.9 against 3.0 does not; y only needs to be within 0.5.
		if ((int)kCurPos.x != (int)m_kDestPos.x)
		{
			return	false;
		}

		if ((int)kCurPos.z != (int)m_kDestPos.z)
		{
			return	false;
		}
		
		if (Mathf.Abs(kCurPos.y - m_kDestPos.y) > 0.5f)
		{
			return false;
		}

		if (m_kNavAgent.hasPath == false && m_kNavAgent.remainingDistance < 1.0f)
		{
			return	true;
		}
		
		return	true;
	}


	/// <summary>
	/// 목표로 하는 위치와
	/// </summary>
	public bool IsEqualDestPos( float fX, float fY, float fZ )
	{
		// Exact float equality, with no tolerance.
		if (fX != m_kDestPos.x)
		{
			return false;
		}

		if (fY != m_kDestPos.y)
		{
			return false;
		}

		if (fZ != m_kDestPos.z)
		{
			return false;
		}

		return true;
	}
}
