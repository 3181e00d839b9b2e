/*
 * Handles touch input and in-game indicators. Each LateUpdate, unless a modal box is open or the
 * game is over, a press moves the sprite and column highlight to the touched column. A vertical
 * swipe on release then sends a catch or freeup command to the block manager. Gauges and planes
 * then mirror block-manager state.
 */
using UnityEngine;

public class GMinePlayerCtrlComp : GPlayerObjectComp 
{
/// <summary>
/// OBJ
/// </summary>
	GJoystick 			m_kTouchPad;

	public GameObject	kMineSprite;

	public GameObject	m_kActiveColumn;
	Animator			m_kActColAnimator;
	Animator			m_kKiKiAnimator;

	public GameObject	m_kExoBlockGage;
	public GameObject	m_kPlayTimeGage;

	public GameObject	m_kTopAlertPlane;

	/// <summary>
	/// These cached flags let SetActive run only when the matching block-manager state changes.
	/// </summary>
	bool				m_IsIceActive = false;
	public GameObject	m_kIcePlane;

	bool				m_IsTopDgActive = false;
	public GameObject	m_kTopDangerPlane;
/// <summary>
/// VAL
/// </summary>
	bool 				m_IsClick = false;
	Vector2 		 	m_kClickPos = Vector2.zero;

	Vector3				m_kDeltaPos = Vector2.zero;

	/// <summary>
	/// Starts true to match the idle clip Start plays, so nothing replays until catching is first
	/// disabled.
	/// </summary>
	bool				m_bCurrentCatchStatus = true;	
	
// Use this for initialization
	void Start () 
	{
		// GJoystick must be on this same GameObject. Otherwise the as-cast leaves the field null.
		m_kTouchPad = transform.GetComponent("GJoystick") as GJoystick;
		m_kActColAnimator = m_kActiveColumn.GetComponent<Animator>();
		m_kActColAnimator.Play("Selete_Col_Idle");

		m_kKiKiAnimator = kMineSprite.GetComponent<Animator>();
	}

	void LateUpdate()
	{
		if(GGameModalboxSys.ms_Inst.m_IsOpen) return;
		if(GGamePlaySystem.ms_Inst.CheckGameOver()) return;

		// Input is handled before the status refresh, so a column chosen this frame shows its
		// catch state at once.
		ProcessFreeKey_HP();
		UpdateGameStatus();
	}
	

	void OnGUI ()
	{

	}

	void UpdateGameStatus()
	{
		// The shared vector is reset to one each time, so only x carries the rate. For example, a
		// rate of 0.25 gives a scale of (0.25, 1, 1).
		GCommonValues.vVec3 = Vector3.one;
		GCommonValues.vVec3.x = GGamePlaySystem.ms_Inst.m_fExoBlocktimeRate;
		m_kExoBlockGage.transform.localScale = GCommonValues.vVec3;

		GCommonValues.vVec3 = Vector3.one;
		GCommonValues.vVec3.x = GGamePlaySystem.ms_Inst.m_fPlaytimeRate;
		m_kPlayTimeGage.transform.localScale = GCommonValues.vVec3;

		// The animator replays only when m_IsEnableCatch changes, not every frame.
		if(m_bCurrentCatchStatus != GBlockManager.ms_Inst.m_IsEnableCatch)
		{
			m_bCurrentCatchStatus = GBlockManager.ms_Inst.m_IsEnableCatch;

			if(m_bCurrentCatchStatus)
			{
				m_kActColAnimator.Play("Selete_Col_Idle");
			}
			else
			{
				m_kActColAnimator.Play("Selete_Col_Disable");
			}
		}

		if(GBlockManager.ms_Inst.IsCurrentDangerStatus())
		{
			// Checking IsPlaying keeps the clip from restarting every frame.
			if( ! m_kTopAlertPlane.animation.IsPlaying("Alert_Active_ani"))
			{	
				m_kTopAlertPlane.animation.Play("Alert_Active_ani");
			}
		}
		else
		{
			if( ! m_kTopAlertPlane.animation.IsPlaying("Alert_Active_idle"))
			{	
				m_kTopAlertPlane.animation.Play("Alert_Active_idle");
			}
		}

		// A level above 0 shows the plane and a level of exactly 0 hides it. A negative level
		// leaves the plane as it was.
		if(GBlockManager.ms_Inst.m_iDangerLevel > 0 && ! m_IsTopDgActive)
		{
			m_IsTopDgActive = true;
			m_kTopDangerPlane.SetActive(m_IsTopDgActive);
		}
		else if(GBlockManager.ms_Inst.m_iDangerLevel == 0 && m_IsTopDgActive)
		{
			m_IsTopDgActive = false;
			m_kTopDangerPlane.SetActive(m_IsTopDgActive);
		}

		if(GBlockManager.ms_Inst.m_IsFreezeBlock && ! m_IsIceActive)
		{
			m_IsIceActive = true;
			m_kIcePlane.SetActive(m_IsIceActive);
		}
		else if(! GBlockManager.ms_Inst.m_IsFreezeBlock && m_IsIceActive)
		{
			m_IsIceActive = false;
			m_kIcePlane.SetActive(m_IsIceActive);
		}
	}

	void ProcessFreeKey_HP()
	{
		m_kTouchPad.CheckScreenTouchStatus();

		switch(m_kTouchPad.eCurSTStatus)
		{
		case GJoystick.eScreenTouchStatus.eSTS_Down :
			{
				m_kClickPos = m_kTouchPad.m_vTouchPos;
				CalMineSpritePos(m_kTouchPad.m_vTouchPos.x);
			}break;
		case GJoystick.eScreenTouchStatus.eSTS_Pressing :
			{
				
			} break;
		case GJoystick.eScreenTouchStatus.eSTS_Up :
			{
				// This is the press point minus the release point. The z component of the
				// converted vector is zero.
				m_kDeltaPos= m_kClickPos - m_kTouchPad.m_vTouchPos;

				// A y change beyond 0.1 either way picks the command. For example, a press at y
				// 0.5 and a release at y 0.3 give 0.2, which is a freeup on the selected column.
				// Within ±0.1, nothing is sent.
				if(m_kDeltaPos.y > 0.1f)
				{
					GCommonValues.strDebugMsg = "Block Down!!";
					GBlockManager.ms_Inst.SetGameCommand(GBlockManager.eGameCommand.eCmd_FreeupBlock, GBlockManager.ms_Inst.m_iSelectedColumn);
				}
				if(m_kDeltaPos.y < -0.1f)
				{
					GCommonValues.strDebugMsg = "Block Up!!";
					GBlockManager.ms_Inst.SetGameCommand(GBlockManager.eGameCommand.eCmd_CatchBlock, GBlockManager.ms_Inst.m_iSelectedColumn);
				}
			} break;
		}
	}

	void ProcessFreeKey_PC()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_IsClick = true;
			m_kClickPos = Input.mousePosition;
			CalMineSpritePos(Input.mousePosition.x);
		}

		if(m_IsClick)
		{
		}

		if(Input.GetMouseButtonUp(0))
		{
			m_IsClick = false;

			m_kDeltaPos = (Vector3)m_kClickPos - Input.mousePosition;

			if(m_kDeltaPos.y > 0.1f)
			{
				GCommonValues.strDebugMsg = "Block Down!!";
				GBlockManager.ms_Inst.SetGameCommand(GBlockManager.eGameCommand.eCmd_FreeupBlock, GBlockManager.ms_Inst.m_iSelectedColumn);
			}
			if(m_kDeltaPos.y < -0.1f)
			{
				GCommonValues.strDebugMsg = "Block Up!!";
				GBlockManager.ms_Inst.SetGameCommand(GBlockManager.eGameCommand.eCmd_CatchBlock, GBlockManager.ms_Inst.m_iSelectedColumn);

			}
		}
	}

	void CalMineSpritePos(float fX)
	{
		// The block manager turns the screen x into a selected column. The sprite and highlight
		// take its render x and keep their own y and z.
		GBlockManager.ms_Inst.CalSelectColumnTransform(fX);
		Vector3	vMineSpritePos = kMineSprite.transform.position;
		Vector3	vActiveColumnPos = m_kActiveColumn.transform.position;

		vMineSpritePos.x = GBlockManager.ms_Inst.m_fSelectRenderColumn;
		kMineSprite.transform.position = vMineSpritePos;

		vActiveColumnPos.x = GBlockManager.ms_Inst.m_fSelectRenderColumn;
		m_kActiveColumn.transform.position = vActiveColumnPos;

		// The rope position and the catch-enable state are then recomputed for the new column.
		GBlockManager.ms_Inst.CalRenderLopePosition();
		GBlockManager.ms_Inst.CheckEnableCatchBlockStatus();
	}

	public void EachCatchComplete()
	{
		m_kKiKiAnimator.Play("kiki_catch");
	}

	public void EachFreeupComplete()
	{
		m_kKiKiAnimator.Play("kiki_release");
	}
}
