using System;
using System.Collections;

/*
	- AnimNodeBlendList -

 여러개의 하위 객체중 하나를 선택하여 활성화 하는 클래스.
 보통 GUI에서 피(Page) 형식의 클래스를 생각하면 된다.
 다중 계층 구조중 유일하게 리프(Leaf), 즉 최하위 객체를 갖지 않는다.
 다중계ㅊ에서 각각의 Status에 따라 하나의 객체를 선택해야 할때 사용하며,
 선택된 하위 객체(Node,BlendAction)의 vActiveNode.를 호출한다.

*/

public class GAnimNodeBlendList : GAnimNodeBlendByBase
{
	/// <summary>
	/// Any child node; each is released along with this one.
	/// </summary>
	public ArrayList	m_kChildNode;
	public bool			m_IsRandAnim;

	//--------------------------------------------------------------------------------
	// 2 생성자 - 2
	//--------------------------------------------------------------------------------

	public GAnimNodeBlendList()
	{
		m_eCrsType = eAniCrsType.eCrs_AnimList;
	}

	//--------------------------------------------------------------------------------
	// 3 초기화 메서드
	//--------------------------------------------------------------------------------
	
	public override bool vCreate()
	{
		base.vCreate();

		m_kChildNode	= new ArrayList();

		return true;
	}
	
	//--------------------------------------------------------------------------------
	// 4 제거 메서드
	//--------------------------------------------------------------------------------
	
	// 성질대로 지운다.
	public override void vRelease()
	{
		AllDeleteChild();

		base.vRelease();
	}
	
	//--------------------------------------------------------------------------------
	// 5 비지니스 메서드
	//--------------------------------------------------------------------------------

	public override void vAddChild(GAnimNodeBlendByBase kChild)
	{
        m_kChildNode.Add(kChild);
    }

	// 모조리 제거.
	public void AllDeleteChild()
	{
		foreach (GAnimNodeBlendByBase kObj in m_kChildNode)
		{
            kObj.vRelease();
        }

		m_kChildNode.Clear();
    }

	// 애님 트리에 선택된 클래스를 갱신함.
	public override void vActiveChildIndex(int iSel, float fBlendTime)
	{
		if (m_kChildNode == null) return;

		// 범위를 초과했는지?
		if ( iSel >= 0 && iSel < m_kChildNode.Count)
		{
			if (m_IsRandAnim)
			{
				// Seeded from whole seconds, so picks within one second repeat, and the global
				// Random seed changes.
				UnityEngine.Random.seed = (int)UnityEngine.Time.time;
				// In random mode the requested index only has to be valid; the actual pick is
				// uniform across all children.
				iSel = UnityEngine.Random.Range(0 , m_kChildNode.Count);
			}

			m_iSelecteIndex		= iSel;
			m_kSelecteNode 		= m_kChildNode[m_iSelecteIndex] as GAnimNodeBlendByBase;
			m_kSelecteNode.m_fBlendTime = fBlendTime;
			m_kSelecteNode.vActiveNode();
		}
    }

	public GAnimNodeBlendByBase GetChild(int iSel)
	{
		if (m_kChildNode == null) return null;
		
		// 범위를 초과했는지?
		if ( iSel >= 0 && iSel < m_kChildNode.Count)
		{
			// Returns null when the index is out of range or the list is not created yet.
			return m_kChildNode[iSel] as GAnimNodeBlendByBase;
		}

		return null;
	}
}
