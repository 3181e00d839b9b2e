using UnityEngine;

public class GKikiComp : MonoBehaviour
{
	// 애니메이터 받아옴 
	Animator		m_kAnimator = null;

	/******************************************************************************
	함수명		: Start()
	함수요약	:
	반환 		: void
	******************************************************************************/
	void Start()
	{
		// Null if there is no Animator, in which case EventBackIdle fails.
		m_kAnimator = (Animator)(GetComponent(typeof(Animator)));
	}

	// 에니메이션 이벤트 호출
	public void EventBackIdle()
	{
		// idle 상태로 전환
		m_kAnimator.Play("kiki_idle");
	}
}
