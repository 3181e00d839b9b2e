/*
 * Draws one modal dialog over the whole screen. OpenModalBox stores a window ID and callback,
 * passes "0" to GGame_App.SetGameTime and sets m_IsOpen. While it is open, OnGUI draws a
 * full-screen box and the window, whose function runs the callback each pass. The close button
 * calls CloseModalBox, which plays the default click sound, passes "1" and clears that state.
 * Start reads GDataLinkSys.ms_Inst, so that instance must already be awake.
 */
using System;
using UnityEngine;

public class GGameModalboxSys : MonoBehaviour
{

public enum eModalWndID
{
	eNone				= 0,
	eGoinShopID		= 10,
	eGamePauseID		= 11,
	eSequenceGameID	= 12,
	eRequestGoogleID	= 13
};

// 활성화 되는 ID
private eModalWndID			m_eActiveWndID = eModalWndID.eNone;

// 모달 박스가 열린상태(모든 GUI를 Block)
public bool					m_IsOpen				= false;

private CallBack_ExcuteModalFunc		m_fpCallbackExcuteFunc = null;
private GUIStyle			m_kDlgStyle			= null;
private GUIStyle			m_kCloseButStyle		= null;

// CallBack 
public delegate void CallBack_ExcuteModalFunc();

//////////////////////////////////////////////////////////////////////////
// 싱글톤 처리=================================================
static GGameModalboxSys ms_Instance = null;
// Game Object Instance
public static GGameModalboxSys ms_Inst
{
	get
	{
		return ms_Instance;
	}
}

//=============================================================
void Awake()
{
	ms_Instance = this;
}

// 시작 
void Start()
{
	m_kDlgStyle			= GDataLinkSys.ms_Inst.kGuiSkin.GetStyle(("ModalWindow"));
	m_kCloseButStyle	= GDataLinkSys.ms_Inst.kGuiSkin.GetStyle(("CloseWndButton"));
}

//  GUI 랜더링 
void OnGUI()
{
	if(m_IsOpen == false)
		return;

	// 텍스쳐를 랜더링 
	GUI.depth = -1;
	// The box starts 10 pixels above and left of the screen and ends at its right and bottom
	// edges, covering everything behind the dialog.
	GUI.Box(new Rect(-10.0f, -10.0f, Screen.width + 10.0f, Screen.height + 10.0f), string.Empty);

	// 다이얼 로그 모드로 생성
	GUI.ModalWindow((int)m_eActiveWndID, new Rect(15.0f, 170.0f, 452.0f, 463.0f), ModalWindowFunc, string.Empty , m_kDlgStyle);
}

private void ModalWindowFunc(int iWndID)
{
	// The close button is checked first, so a click closes the box and skips the callback for that
	// pass.
	if(GUI.Button(new Rect(395.0f, 12.0f, 40.0f, 30.0f), string.Empty , m_kCloseButStyle) == true)
	{
		CloseModalBox();
		return;
	}

	// 콜백 함수 실행 
	if(m_fpCallbackExcuteFunc != null)
		m_fpCallbackExcuteFunc();
}

// 모달박스를 연다
public void OpenModalBox(eModalWndID eWndID , CallBack_ExcuteModalFunc fpFunc)
{
	// 게임일시 정지 
	GGame_App.ms_Inst.SetGameTime("0");

	m_fpCallbackExcuteFunc = fpFunc;
	m_eActiveWndID = eWndID;
	m_IsOpen = true;
}

// 모달 박스를 닫는다
public void CloseModalBox()
{
	// 사운드 관리자에게 의뢰 
	GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);

	// 게임 재게 
	GGame_App.ms_Inst.SetGameTime("1");

	m_fpCallbackExcuteFunc = null;
	m_eActiveWndID = eModalWndID.eNone;
	m_IsOpen = false;
}
}
