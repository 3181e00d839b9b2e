/*
 * Base for game screens. Subclasses set their frame type and override the empty init, release,
 * per-frame update and GUI hooks.
 */
using UnityEngine;

public class GBaseFrame 
{
	protected GCommonDefine.eGAME_FRAME		m_eFrameType;

	public GBaseFrame()
	{

	}

	public virtual void vInitialization()
	{

	}

	public virtual void vRelease()
	{

	}

	public virtual void vUpdate()
	{

	}

	public virtual void vOnGUI()
	{
		
	}

	public enum eFrameStatus
	{
		eStatus_None,
		eStatus_ChangeStart,
		eStatus_ChangeEnd,
	}
}
