/*
 * Base for a screen's GUI layer. Subclasses override the empty hooks, and vRelease clears the
 * reference to the parent frame.
 */
using UnityEngine;

public class GBaseGUIFrame
{
	protected bool					m_bCreate;
	protected GBaseFrame			m_kParentFrame;

	public GBaseGUIFrame()
	{
		
	}

	public bool		bCreate		{ get{return m_bCreate;} }


	public virtual void vInitialization(GBaseFrame kFrame)
	{

	}

	public virtual void vRelease()
	{
		m_kParentFrame = null;
	}

	public virtual void vOnGUI()
	{

	}
}
