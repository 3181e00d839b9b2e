/*
	Game Anim Node Base Class.

	# 애님 트리의 노드로 행동되는 클래스들의 기초.
	
	GAnimNodeBase 는 다구조로 구성된 애님 식별자를_경우에 따라
	N개의 모션중 하나를 고르기 위한 부분이다.

	최고 상위 클래스는 GASeRoot로 터미네이터(Terminator,Flag) 노드라 하며,
	여기서 모든 애님 트리가 갱신된다.

 */

public class GAnimNodeBlendByBase
{
	/// <summary>
	/// Kind tag that each subclass overwrites in its constructor, so code holding a base reference
	/// can tell node types apart through eCrsType.
	/// </summary>
	public enum eAniCrsType
	{
		eCrs_AnimRoot,
		eCrs_AnimBase,
		eCrs_AnimList,
		eCrs_AnimDirectional,
		eCrs_AnimClip,
		eCrs_AnimPerBone,
		eCrs_AnimWeaponStatus,
	};

	public string 				m_kName				= "No Name";
	/// <summary>
	/// Minus one means no child has been chosen yet; the list subclass stores the chosen child's
	/// position here when vActiveChildIndex accepts an index.
	/// </summary>
	public int 					m_iSelecteIndex		= -1;

	/// <summary>
	/// The parent list writes this just before it calls this node's vActiveNode, so it holds the
	/// blend time of the latest activation.
	/// </summary>
	public float				m_fBlendTime;
	
	/*------------------------------------------------------------------------\
	| 포인터변수들
	\------------------------------------------------------------------------*/
	public GAnimTreeSystem		m_kTreeSystem;
	public GAnimNodeBlendByBase m_kOutputNode;
	public GAnimNodeBlendByBase m_kParent;
	public GAnimNodeBlendByBase	m_kPrevNode;
	public GAnimNodeBlendByBase	m_kNextNode;
	public GAnimNodeBlendByBase	m_kSelecteNode;

	protected eAniCrsType 		m_eCrsType = eAniCrsType.eCrs_AnimBase;
	
	//-------------------------------------------------------------------------
	private bool				m_IsCreate;
	private bool				m_IsRootMotion;
	public bool					m_bRealRootMotion = true;

	/*------------------------------------------------------------------------\
	| 프로퍼티 부분
	\------------------------------------------------------------------------*/
	public eAniCrsType 	eCrsType		{ get { return m_eCrsType; }}
	private bool		IsCreate		{ get { return m_IsCreate; }}
	public  bool		IsRootMotion	{ get { return m_IsRootMotion; } set { m_IsRootMotion = value; } }


	/*------------------------------------------------------------------------\
    | 생성/제거
    \------------------------------------------------------------------------*/

	// 색인 버퍼의 초기화.
	public virtual bool vCreate()
	{
		// Subclasses call this first and then allocate their own storage, so an override must keep
		// calling the base.
		m_IsCreate	= true;

		return true;
	}
	
	public virtual void vRelease()
	{
		// Clears the tree, output, sibling and selected links so a released node stops referring
		// to the rest of the tree.
		m_IsCreate			= false;
		m_kTreeSystem		= null;
		m_kOutputNode		= null;
		m_kPrevNode			= null;
		m_kNextNode			= null;
		m_kSelecteNode		= null;

	}

	/*------------------------------------------------------------------------\
	| 입력 메서드
	\------------------------------------------------------------------------*/
	public virtual void vAddChild(GAnimNodeBlendByBase kChild)
	{
		
	}
	
	//-------------------------------------------------------------------------
	public virtual void vActiveChildIndex(int iSel, float fBlendTime)
	{
		
	}
	
	//-------------------------------------------------------------------------
	public virtual void vActiveNode()
	{
		
	}

	//-----------------------------------------------------------------------
	public virtual void vUnActiveNode()
	{
		
	}
	
	/// <summary>
	/// Empty by default; the directional subclass overrides it to recompute its blend weights on
	/// every call.
	/// </summary>
	public virtual void vUpdate()
	{
		
	}
	
	public virtual void vPreActiveWork()
	{
		
	}

	public virtual void vNextActiveWork()
	{
		
	}


	/*------------------------------------------------------------------------\
	| 제어 메서드
	\------------------------------------------------------------------------*/
	
	//-------------------------------------------------------------------------
	// 현재 애님이 진행되는 중인가?
	public virtual bool	vIsPlaying()
	{
		// Without an override a node always reports that it is playing.
		return true;
	}
}
