/*
 * Blends four directional clips by comparing the played object's facing with the tree system's
 * move direction. vCreate allocates a four-slot clip cache. vActiveNode stops the current
 * animation and fills that cache from the first four children. vUpdate then recomputes the weights
 * on each call and hands them to the Animation component, and vUnActiveNode fades all four clips
 * to zero. The order vCreate, then four vAddChild calls, then vActiveNode, then vUpdate is
 * required, because the cache stays empty until activation.
 */
using UnityEngine;

/*
	- AnimNodeBlendDirectional -

방향성 타입의 모션.
4개의 애님 모션을 가지고, 좌우, 전후로 애님 모션을 베이스로 하여 
포지션 설정에 따른 애님모션 웨이트 수치를 계산하여 블랜딩한다.

	- 색인순서 -
 1. UP
 2. Down
 3. Left
 4. Right

*/

public class GAnimNodeBlendDirectional : GAnimNodeBlendList
{
	
	public enum eDirectionalType
	{
		eForward = 0,
		eBackward,
		eLeft,
		eRight,
		eMax,
		eNone,
	};
	

	private eDirectionalType m_eCurFwDir;
	private eDirectionalType m_eCurRightDir = eDirectionalType.eRight;

	private GAnimNodeClip[]	m_kWorkAnimCilp;
	/// <summary>
	/// Five slots for four clips; only indices 0 to 3 are written and read.
	/// </summary>
	private float[]			m_afMotionWeight = new float[(int)eDirectionalType.eMax + 1];
	private float			m_wfFDot;
	private float			m_wfRDot;

	public GAnimNodeBlendDirectional()
	{
		m_eCrsType = eAniCrsType.eCrs_AnimDirectional;
	}

	public override bool vCreate()
	{
		base.vCreate();

		m_kWorkAnimCilp = new GAnimNodeClip[(int)eDirectionalType.eMax];

		return true;
	}

	public override void vRelease()
	{
		m_kWorkAnimCilp = null;

		base.vRelease();
	}

	public override void vActiveNode()
	{
		m_kTreeSystem.kAnimation.Stop();
		for (int i = 0;i < (int)eDirectionalType.eMax;++i)
		{
			// Child order decides direction: slot 0 is forward, 1 backward, 2 left and 3 right, as
			// in the enum. Each of the first four children must be a GAnimNodeClip or the cast
			// throws.
			m_kWorkAnimCilp[i] = (GAnimNodeClip)m_kChildNode[i];
		}
	}

	public override void vUnActiveNode()
	{
		m_kTreeSystem.kAnimation.Blend(m_kWorkAnimCilp[0].m_kAniClipName, 0.0f);
		m_kTreeSystem.kAnimation.Blend(m_kWorkAnimCilp[1].m_kAniClipName, 0.0f);
		m_kTreeSystem.kAnimation.Blend(m_kWorkAnimCilp[2].m_kAniClipName, 0.0f);
		m_kTreeSystem.kAnimation.Blend(m_kWorkAnimCilp[3].m_kAniClipName, 0.0f);
	}
	
	public override void vUpdate()
	{
		//---------------------------------------------------------------------
		// 1. 앞 뒤 
		m_wfFDot = Vector3.Dot(m_kTreeSystem.kPlayObject.transform.forward, m_kTreeSystem.kMoveDir);

		if (m_wfFDot > 0.0f)
		{
			m_eCurFwDir = eDirectionalType.eForward;
		}
		else if (m_wfFDot < 0.0f)
		{
			m_eCurFwDir = eDirectionalType.eBackward;
			// Kept as a magnitude so the same value serves as the forward or the backward weight.
			m_wfFDot *= -1.0f;
		}
		else
		{
			m_eCurFwDir = eDirectionalType.eNone;
		}

		// 2. 좌우 체크.
		m_wfRDot = Vector3.Dot(m_kTreeSystem.kPlayObject.transform.right, m_kTreeSystem.kMoveDir);

		if (m_wfRDot > 0.0f)
		{
			m_eCurRightDir = eDirectionalType.eRight;
		}
		else if (m_wfRDot < 0.0f)
		{
			m_eCurRightDir = eDirectionalType.eLeft;
		}
		else
		{
			m_eCurRightDir = eDirectionalType.eNone;
		}

		//---------------------------------------------------------------------
		m_afMotionWeight[0] = 0.0f;
		m_afMotionWeight[1] = 0.0f;
		m_afMotionWeight[2] = 0.0f;
		m_afMotionWeight[3] = 0.0f;

		// The front or back clip takes the size of the forward dot, and the side clip chosen by
		// the sign of the right dot takes the remainder; the size of the right dot is not used.
		// Example with a unit move direction 45 degrees forward-right: the forward dot is about
		// 0.707, so slot 0 gets 0.707 and slot 3 gets 0.293. A zero move direction leaves every
		// weight at zero.
		switch(m_eCurFwDir)
		{
		case eDirectionalType.eForward:
			switch(m_eCurRightDir)
			{
			case eDirectionalType.eRight:
				m_afMotionWeight[0] = m_wfFDot;
				m_afMotionWeight[3] = 1.0f - m_wfFDot;
				break;
			case eDirectionalType.eLeft:
				m_afMotionWeight[0] =  m_wfFDot;
				m_afMotionWeight[2] = 1.0f - m_wfFDot;
				break;
			case eDirectionalType.eNone:
				m_afMotionWeight[0] = 1.0f;
				break;
			}

			break;
		case eDirectionalType.eBackward:
			switch(m_eCurRightDir)
			{
			case eDirectionalType.eRight:
				m_afMotionWeight[1] = m_wfFDot;
				m_afMotionWeight[3] = 1.0f - m_wfFDot;
				break;
			case eDirectionalType.eLeft:
				m_afMotionWeight[1] =  m_wfFDot;
				m_afMotionWeight[2] = 1.0f - m_wfFDot;
				break;
			case eDirectionalType.eNone:
				m_afMotionWeight[1] = 1.0f;
				break;
			}
			break;

		case eDirectionalType.eNone:
			switch(m_eCurRightDir)
			{
			case eDirectionalType.eRight:
				m_afMotionWeight[3] =  1.0f;
				break;
			case eDirectionalType.eLeft:
				m_afMotionWeight[2] =  1.0f;
				break;
			case eDirectionalType.eNone:
				break;
			}
			break;
		}
		
		// The wrap mode is reapplied from the clip node on every update, and then the clip blends
		// toward its new weight over 0.3 seconds.
		for (int i = 0;i < (int)eDirectionalType.eMax;++i)
		{
			m_kTreeSystem.kAnimation[m_kWorkAnimCilp[i].m_kAniClipName].wrapMode = m_kWorkAnimCilp[i].m_eWrapMode;
			m_kTreeSystem.kAnimation.Blend(m_kWorkAnimCilp[i].m_kAniClipName, m_afMotionWeight[i], 0.3f);
		}
	}
}
