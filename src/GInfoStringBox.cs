/*
 * Shows one timed on-screen notice, text, texture or both, through Unity's immediate GUI from a
 * single shared instance. SetString, SetImage and SetMixRender record what to draw, an end time of
 * Time.time plus the duration and an optional callback, and play the beep object if one was given.
 * OnGUI must be called each GUI pass; it draws until the end time passes, then stops and runs the
 * callback. SetGUIStyleAndBeep supplies the label styles and beep object used by later calls.
 */
using UnityEngine;

public class GInfoStringBox
{
	//////////////////////////////////////////////////////////////////////////
	// 렌더 타입을 알려줍니다.
	public enum eRenderType
	{
		eRender_Text,
		eRender_Texture,
		eRender_Mix,
	};
	private eRenderType m_eRenderType;


	//////////////////////////////////////////////////////////////////////////
	// 셋업 되었는지 판단 여부.
	private bool m_bSetup					= false;
	/// <summary>
	/// When true, OnGUI draws the text box on every pass whatever the render type, and the end time
	/// only decides when the callback runs.
	/// </summary>
	public bool m_bInfinitePrint			= false;

	/// <summary>
	/// Absolute end time in Time.time seconds; a call at Time.time 10 with a duration of 3 ends at
	/// 13.
	/// </summary>
	private float m_fDurationTime			= 0.0f;
	private GProcessTimeWorkSys.Callback_WorkFunc m_kWorkFunc;

	private bool m_bDrawPanel				= true;
	private string m_strInfoStr				= string.Empty;
	public Rect m_strInfoRC					= new Rect();

	private GUIStyle m_kGuiStyle			= null;
	private GUIStyle m_kGuiStyleShadow		= null;
	
	private Texture m_texImage				= null;
	private Rect m_rcImage					= new Rect();

	// 비프음.
	public GameObject m_kBeepObject			= null;


	#region _Singleton
	private static GInfoStringBox ms_Instance = null;
	static public GInfoStringBox ms_Inst
	{
		get
		{
			return ms_Instance;
		}
	}

	static public bool sCreateInstance()
	{
		// Each call replaces the shared instance with a new one.
		ms_Instance	= new GInfoStringBox();
		ms_Instance.Create();
		
		return true;
	}

	static public void sRelease()
	{
		ms_Instance.Release();
		ms_Instance	= null;		
	}
	#endregion


	public bool bSetup
	{
		get
		{
			return m_bSetup;
		}
	}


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
		m_kGuiStyle			= null;
		m_kGuiStyleShadow	= null;

		m_texImage			= null;
	}


	public void Reset()
	{

	}


	public void SetGUIStyleAndBeep( GUIStyle kGuiStyle, GUIStyle kGuiStyleShadow, GameObject kBeepObject )
	{
		m_kBeepObject		= kBeepObject;
		m_kGuiStyle			= kGuiStyle;
		m_kGuiStyleShadow	= kGuiStyleShadow;
	}


	public void SetString(string kStr, float fDurationTime, bool bDrawPanel = true, GProcessTimeWorkSys.Callback_WorkFunc kFunc = null)
	{
		// Text mode draws in m_strInfoRC, which this call leaves as it was, so the rectangle must
		// be set beforehand.
		m_eRenderType	= eRenderType.eRender_Text;
		m_bSetup		= true;
		m_bDrawPanel	= bDrawPanel;
		m_kWorkFunc		= kFunc;
		m_fDurationTime = Time.time + fDurationTime;
		m_strInfoStr	= kStr;

		// Beep Sound가 존재하면 시킨다.
		if (m_kBeepObject != null) {
			m_kBeepObject.audio.Play();
		}
	}


	public void SetImage(Texture kImage, Rect rcRender, float fDurationTime, GProcessTimeWorkSys.Callback_WorkFunc kFunc)
	{
		// The panel flag and text stay as the last call left them.
		m_eRenderType	= eRenderType.eRender_Texture;
		m_bSetup		= true;
		m_texImage		= kImage;
		m_rcImage		= rcRender;
		m_kWorkFunc		= kFunc;
		m_fDurationTime = Time.time + fDurationTime;

		// Beep Sound가 존재하면 시킨다.
		if (m_kBeepObject != null) {
			m_kBeepObject.audio.Play();
		}
	}


	public void SetMixRender(string kStr, Rect rcRenderStr, Texture kImage, Rect rcRenderImg, 
		float fDurationTime, bool bDrawPanel, GProcessTimeWorkSys.Callback_WorkFunc kFunc)
	{
		m_eRenderType	= eRenderType.eRender_Mix;
		m_bSetup		= true;
		m_bDrawPanel	= bDrawPanel;
		m_strInfoStr	= kStr;

		m_texImage		= kImage;
		m_strInfoRC		= rcRenderStr;
		m_rcImage		= rcRenderImg;
		m_kWorkFunc		= kFunc;
		m_fDurationTime = Time.time + fDurationTime;

		// Beep Sound가 존재하면 시킨다.
		if (m_kBeepObject != null) {
			m_kBeepObject.audio.Play();
		}
	}


	public void OnGUI()
	{
		if (m_bSetup)
		{
			if( m_bInfinitePrint )
			{
				RenderBox();

				// 콜백 함수가 있으면 실행.
				if (m_kWorkFunc != null && Time.time >= m_fDurationTime)
				{
					m_kWorkFunc.Invoke();
					m_kWorkFunc	= null;
				}
			}else{
				if (Time.time <= m_fDurationTime)
				{
					switch(m_eRenderType)
					{
					case eRenderType.eRender_Text:
					{
						RenderBox();
					}
					break;

					case eRenderType.eRender_Texture:
					{
						RenderImage();
					}
					break;

					case eRenderType.eRender_Mix:
					{
						RenderImage();
						RenderBox();
					}
					break;
					}
				}
				else
				{
					// Cleared before the callback runs, so later passes draw nothing and the
					// callback fires once, unless it starts a new notice itself.
					m_bSetup	= false;
					
					// 콜백 함수가 있으면 실행.
					if (m_kWorkFunc != null)
					{
						m_kWorkFunc.Invoke();
					}
				}

			}
		}
	}


	void RenderBox()
	{
		if (m_bDrawPanel)
		{
			// 박스 GUI.
			GUI.Box( m_strInfoRC, string.Empty );
		}


		// Text 출력
		GUI.Label( m_strInfoRC, m_strInfoStr, m_kGuiStyleShadow );
		// The shadow style is drawn first in the same rectangle, so the main label lands on top of
		// it.
		GUI.Label( m_strInfoRC, m_strInfoStr, m_kGuiStyle );
	}



	void RenderImage()
	{
		GUI.DrawTexture(m_rcImage, m_texImage);
	}
}
