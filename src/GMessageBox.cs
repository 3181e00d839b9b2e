/*
 * Singleton shell for message boxes: sCreateInstance builds the shared instance and sRelease drops
 * it. Create, Release and Reset do nothing, and stMessageBoxNode pairs a button type with a
 * private message string.
 */
using UnityEngine;

public class GMessageBox
{
	public enum eButtonType
	{
		eButtonOK,	// ok 버튼으로
		eButtonOkNo,// Yes No 버튼
	};

	public struct stMessageBoxNode
	{
		public eButtonType m_eButtonType;
		string m_strMSG;
	};


	#region _Singleton
	private static GMessageBox ms_Instance = null;
	static public GMessageBox ms_Inst
	{
		get
		{
			return ms_Instance;
		}
	}

	static public bool sCreateInstance()
	{
		ms_Instance	= new GMessageBox();
		ms_Instance.Create();
		
		return true;
	}

	static public void sRelease()
	{
		ms_Instance.Release();
		ms_Instance	= null;		
	}
	#endregion


	/// <summary>
	/// Create
	/// </summary>
	public void Create()
	{
		
	}


	/// <summary>
	/// Release
	/// </summary>
	public void Release()
	{
		
	}


	public void Reset()
	{

	}

}
