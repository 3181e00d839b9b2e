/*
 * Keeps GUI state flags as bits in a GBitOperator, tracks a clamped mouse position and draws a
 * cursor texture centered on it. The bit container is made in Create, so sCreateInstance must run
 * before any flag method is used.
 */
using UnityEngine;

public class GGUIManager
{
	#region Single Instance
	private static GGUIManager ms_Instance = null;
	public static GGUIManager ms_Inst
	{
		get { return ms_Instance; }
	}
	public static bool sCreateInstance()
	{
		GGUIManager.ms_Instance = new GGUIManager();
		GGUIManager.ms_Instance.Create();
		return true;
	}
	public static void sRelease()
	{
		GGUIManager.ms_Instance.Release();
		GGUIManager.ms_Instance = null;
	}
	#endregion
	// CursorState Node
	public struct stCursorNode
	{
		public Rect kTexRC;
		public int  iHalfSizeW;
		public int  iHalfSizeH;
	}
	//BitContainer
	GBitOperator m_kGuiCtrlBit;
	/// <summary>
	/// Each value maps to one bit: MouseMove to BIT_01, RenderGUI to BIT_02, Iventory to BIT_03 and
	/// SystemMenu to BIT_04.
	/// </summary>
	public enum eGUICtrlParam
	{  
		eParam_MouseMove, 	// 마우스 커서가 움직였는지.
		eParam_RenderGUI,   // guiskin 이 다른 컨트롤을 가로 막고있는지 GTimeTrigger 타입에 따라 바뀜.
		eParam_Iventory,	//인벤토리 켜져 있는지 bool - eParam_RenderGUI
		eParam_SystemMenu,	//시스템 메뉴 가 켜져있는지 bool - eParam_RenderGUI
	};

	// Members
	Vector2 m_kMousePos = Vector2.zero;
	public Rect m_kTexRC = new Rect();
	
	#region GmanagerInterface
	public void Initialization()
	{
	}
	public void Create()
	{
		m_kGuiCtrlBit = new GBitOperator();
	}
	public void Release()
	{
	}
	public void Update()
	{
	}
	public void RenderGUI()
	{
	}
	#endregion

	// Method
	public bool CheckParam(GBitOperator.eBitOP eBitParam)
	{
		return m_kGuiCtrlBit.IsSetBit(eBitParam);
	}
	public bool GetGUICtrlParam(eGUICtrlParam eParam)
	{
		bool bret = false;
		switch(eParam)
		{
		case eGUICtrlParam.eParam_MouseMove:
			bret = m_kGuiCtrlBit.IsSetBit(GBitOperator.eBitOP.BIT_01);
			break;
		case eGUICtrlParam.eParam_RenderGUI:
			bret = m_kGuiCtrlBit.IsSetBit(GBitOperator.eBitOP.BIT_02);
			break;
		case eGUICtrlParam.eParam_Iventory:
			bret = m_kGuiCtrlBit.IsSetBit(GBitOperator.eBitOP.BIT_03);
			break;
		case eGUICtrlParam.eParam_SystemMenu:
			bret = m_kGuiCtrlBit.IsSetBit(GBitOperator.eBitOP.BIT_04);
			break;
		}
		return bret;
	}
	public void SetGUICtrlParam(eGUICtrlParam eParam,bool bValue)
	{
		// MouseMove has no case below and uses this default.
		GBitOperator.eBitOP eSetBit = GBitOperator.eBitOP.BIT_01;
		switch(eParam)
		{	
		case eGUICtrlParam.eParam_RenderGUI:
				eSetBit = GBitOperator.eBitOP.BIT_02;
			break;
		case eGUICtrlParam.eParam_Iventory:
				eSetBit = GBitOperator.eBitOP.BIT_03;
			break;
		case eGUICtrlParam.eParam_SystemMenu:
				eSetBit = GBitOperator.eBitOP.BIT_04;
			break;
		}
		if(bValue)
			m_kGuiCtrlBit.SetBit(eSetBit);
		else
			m_kGuiCtrlBit.ClearBit(eSetBit);
	}

	public void CalMousePosition(float fX , float fY)
	{
		// The bit is cleared on every call, so it shows only whether the position changed since
		// the previous call.
		m_kGuiCtrlBit.ClearBit(GBitOperator.eBitOP.BIT_01);
		if(m_kMousePos.x != fX || m_kMousePos.y != fY)
			m_kGuiCtrlBit.SetBit(GBitOperator.eBitOP.BIT_01);

		// Clamped to the screen, so an x of 2000 on a 1920-wide screen is stored as 1920.
		m_kMousePos.x = Mathf.Clamp(fX,0,Screen.width);
		m_kMousePos.y = Mathf.Clamp(fY,0,Screen.height);
	}

	// Cursor Method
	public bool CreateCursorNode(out stCursorNode kNode,float fSizeW,float fSizeH)
	{
		kNode = new stCursorNode();
		kNode.kTexRC.x = 0;
		kNode.kTexRC.y = 0;
		kNode.kTexRC.width = fSizeW;
		kNode.kTexRC.height = fSizeH;
		// Truncated: a width of 33 gives a half size of 16.
		kNode.iHalfSizeW = (int)(fSizeW * 0.5f);
		kNode.iHalfSizeH = (int)(fSizeH * 0.5f);
		return true;
	}

	public void RenderCursor(ref stCursorNode kNode, Texture kTexture)
	{
		kNode.kTexRC.x = m_kMousePos.x - kNode.iHalfSizeW;
		// The stored y counts from the bottom, while DrawTexture rects count from the top. With a
		// height of 1080, a y of 100 and a half size of 16, the rect's y is 964.
		kNode.kTexRC.y = Screen.height - m_kMousePos.y - kNode.iHalfSizeH;
		Graphics.DrawTexture(kNode.kTexRC,kTexture);
	}
}
