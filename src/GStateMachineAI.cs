/*
 * Runs one active state node at a time for a model, found by name in a table keyed by upper-cased
 * names. Create must come before AddState, because Create builds the table. GotoState ends the
 * current node, makes the named node active, stores the goto name on it and then begins it. Update
 * passes each call on to the active node, and Release ends every registered node, not only the
 * active one.
 */
using System;
using System.Collections;
using UnityEngine;

public class GStateMachineAI
{
	public class GStateNode
	{
		public string m_kName;
		/// <summary>
		/// The machine's GotoState sets this just before vBeginState, so a node can read it while
		/// it begins; the node's own GotoState only stores a name.
		/// </summary>
		public string m_kGotoName;

		protected GPlayerModelObject m_kPlayObj;
		protected Vector3 m_kStartPos  = Vector3.zero;

		public void GotoState(string kGotoName)
		{
			m_kGotoName = kGotoName;
		}

		public virtual void vBeginState()
		{
			;
		}
		
		public virtual void vEndState()
		{
			;
		}
		
		public virtual void vUpdate()
		{
			;
		}
	};

	private bool	m_IsCreate;
	/// <summary>
	/// While this is false, GotoState refuses every transition and returns false.
	/// </summary>
	private bool	m_IsEnable = true;		// 스테이터스 머신 가동 유무.

	public GBaseModelObject m_kRootPlayer;
	private Hashtable m_kStateList;
	private GStateNode m_kActiveState;

	// 이름으로 검색된 스테이트노드.
	private GStateNode m_wkNode;
	
	//--------------------------------------------------------------------------------
	public bool IsCreate
	{
		get { return m_IsCreate; }
	}

	//--------------------------------------------------------------------------------
	public void Create(GBaseModelObject kPlayer)
	{
		m_kStateList 	= new Hashtable();
		m_IsCreate		= true;
		m_kRootPlayer	= kPlayer;
	}

	//--------------------------------------------------------------------------------
	public void Release()
	{
		foreach (DictionaryEntry de in m_kStateList) 
		{
			m_wkNode = (GStateNode)de.Value;
			m_wkNode.vEndState();
		}
		
		m_kStateList.Clear();
		m_kStateList 	= null;
		m_kRootPlayer	= null;
	}

	//--------------------------------------------------------------------------------
	public string GetCurrentAIName()
	{
		// Needs an active state; before the first successful GotoState this throws a
		// NullReferenceException.
		return m_kActiveState.m_kName;
	}

	//--------------------------------------------------------------------------------
	public string GetCurrentAIStateName()
	{
		return m_kActiveState.m_kGotoName;
	}

	//--------------------------------------------------------------------------------
	public bool CheckCurState(string kName)
	{
		if (m_kActiveState == null)
			return false;

		// Names are compared in upper case, as the state list is keyed.
		kName = kName.ToUpper();

		return string.Equals(m_kActiveState.m_kName.ToUpper(), kName);;
	}

	//--------------------------------------------------------------------------------
	public bool AddState(GStateNode kNode)
	{
		string kKey = kNode.m_kName.ToUpper();
		
		// Duplicate names, including names that differ only in case, are rejected and the first
		// node is kept.
		if(m_kStateList.ContainsKey(kKey) == true)
		{
			return false;
		}
		
		m_kStateList[kKey] = kNode;
		
		return true;
	}

	//--------------------------------------------------------------------------------
	public bool GotoState(string kName, string kGotoName)
	{
		if (m_IsEnable == false)
			return false;
		
		kName = kName.ToUpper();
		
		if(m_kStateList.ContainsKey(kName) != true)
		{
			// An unknown name leaves the current state running untouched.
			return false;
		}

		// Going to the state that is already active ends that node and then begins it again.
		if (m_kActiveState != null)	{ m_kActiveState.vEndState(); }
		
		m_kActiveState			= (GStateNode)m_kStateList[kName];
		m_kActiveState.m_kGotoName = kGotoName;
		
		m_kActiveState.vBeginState();

		return true;
	}

	//--------------------------------------------------------------------------------
	public void Update()
	{
		if (m_kActiveState != null)
		{
			m_kActiveState.vUpdate();
		}
	}

}
