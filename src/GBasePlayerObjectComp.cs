using UnityEngine;


/// <summary>
/// Player 클래스에 GameObject 정보를 담고 있습니다.
/// </summary>
public class GBasePlayerObjectComp : MonoBehaviour
{
	// Player 클래스.
	public GPlayerModelObject m_kPlayerModelClass	= null;

	void OnDestroy()
	{
		// Unity calls OnDestroy; it is forwarded to the virtual hook so subclasses can override
		// it.
		vOnDestory();
	}


	public virtual void vOnDestory()
	{

	}
}
