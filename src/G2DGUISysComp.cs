/*
 * Keeps cursor state for the 2D GUI. Start calls GGUIManager.sCreateInstance, then has
 * GGUIManager.ms_Inst fill m_kCursorNode through CreateCursorNode at 128 by 128, and ChangeCursor
 * only records the requested type.
 */
using UnityEngine;

public class G2DGUISysComp : MonoBehaviour
{
	public enum eCursorType
	{
		eCursor_UI = 0,
		eCursor_AM,
		eCursor_Target,
		eCursor_None,

		eCursor_Max
	}

	public GGUIManager.stCursorNode		m_kCursorNode;
	public eCursorType					m_eCursorType = eCursorType.eCursor_None;
	public Vector3						m_vPickPos = Vector3.zero;
	
	void Start()
	{
		GGUIManager.sCreateInstance();
		GGUIManager.ms_Inst.CreateCursorNode(out m_kCursorNode , 128.0f , 128.0f);
	}
	

	void OnDisable()
	{

	}
	
	void LateUpdate()
	{
	}

	public void ChangeCursor(eCursorType eType)
	{
		m_eCursorType = eType;
	}

	public void RenderCursor()
	{
	}

	public void UpdateCursor(Vector3 kPos , ref RaycastHit kHit)
	{
		
	}

}
