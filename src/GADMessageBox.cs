/*
 * Shows a native message box through an Android Java object and routes its answers back to C#
 * callbacks. GenMessageBox stores the yes and no callbacks, passes title, message and button type
 * to the Java "GenMessageBox" method and sets m_IsGenMsgbox. That flag blocks further boxes until
 * OnResponseYes, OnResponseNo, CloseMessageBox or Reset clears it.
 */
using UnityEngine;

public class GADMessageBox : MonoBehaviour 
{
	// block re draw..
	public bool m_IsGenMsgbox;
	public delegate void OnButtonResponseCollback();
	public enum eButtonType
	{
		eButtonOK,
		eButtonOkNo,
	}
	public struct stMessageBoxNode
	{
		public eButtonType m_eButtonType;
		string m_strMSG;
	}
	public OnButtonResponseCollback m_CollbackYesFunc;
	public OnButtonResponseCollback m_CollbackNoFunc;

	public AndroidJavaObject m_kJavaObject;

	public GADMessageBox(){}

	public static GADMessageBox ms_Instance = null;
	void Awake()
	{
		AndroidJavaClass kUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		m_kJavaObject = kUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		ms_Instance = this;
	}
	public void Reset() { m_IsGenMsgbox = false; }
	public void SetGenFlag(string strValue)
	{
		// Only the exact string "true" sets the flag; "True" or any other value clears it.
		m_IsGenMsgbox = (strValue == "true") ? true : false;
	}
	public void SetYesNoButtonFunction(OnButtonResponseCollback kFuncYes , OnButtonResponseCollback kFuncNo)
	{
		m_CollbackYesFunc = kFuncYes;
		m_CollbackNoFunc = kFuncNo;
	}
	public void GenMessageBox(string strTitle , string strMsg
		, eButtonType eButtonType
		, OnButtonResponseCollback kFuncYes = null , OnButtonResponseCollback kFuncNo = null)
	{
		if (m_IsGenMsgbox)
			return;
		m_CollbackYesFunc = kFuncYes;
		m_CollbackNoFunc = kFuncNo;
		
		// The enum value is sent as is: eButtonOK gives 0 and eButtonOkNo gives 1.
		int  iButtonCount = (int)eButtonType;
		
		GGame_App.ms_kJavaObject.Call("GenMessageBox"
			,new object[3]{strTitle , strMsg ,iButtonCount});
		m_IsGenMsgbox = true;
	}
	public void CloseMessageBox()
	{
		m_IsGenMsgbox = false;
		m_CollbackYesFunc = null;
		m_CollbackNoFunc = null;
	}
	public void OnResponseYes(string strValue)
	{
		if (m_CollbackYesFunc != null)
		{
			m_CollbackYesFunc();
		}
		// The callback runs while the flag is still set, so a GenMessageBox call made from inside
		// it is ignored.
		CloseMessageBox();
	}
	public void OnResponseNo(string strValue)
	{
		if (m_CollbackNoFunc != null)
		{
			m_CollbackNoFunc();
		}
		CloseMessageBox();
	}
}
