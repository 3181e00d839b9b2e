/*
 * Holds the game scene's background texture and prefab arrays, and publishes the last instance to
 * run Awake through ms_Inst. EFF_IMG names indices into akScreenEffect, and SetUnavtiveScreenEffet
 * deactivates every object in that array.
 */
using System;
using UnityEngine;

// 게임 씬에서 사용되는 리소스 
public class GGameSceneResComp : MonoBehaviour
{

// Block
public Texture				m_kGameBack;
public GameObject[]			akBlock;
public GameObject[]			akExtraBlock;
public GameObject[]			akLopeHeadBlock;
public GameObject[]			akLopeBlock;
public GameObject[]			akPocketBlock;
public GameObject[]			akScreenEffect;

// akScreenEffect 인덱스 (0 is the game-over effect).
public enum EFF_IMG
{
	/// <summary>
	/// eCameraTremble_Small comes out as 8, so akScreenEffect needs at least nine entries for every
	/// name to be a valid index.
	/// </summary>
	eAddScore = 1,
	eAddScoreCritical,
	eAddCoinCritical,
	eAddFreeItemCritical,
	eCheer_LevelUp,
	eCombo,
	eCameraTremble_Big,
	eCameraTremble_Small,
}

//////////////////////////////////////////////////////////////////////////
// 싱글톤 처리=================================================
static GGameSceneResComp ms_Instance = null;
// Game Object Instance
public static GGameSceneResComp ms_Inst
{
	get
	{
		return ms_Instance;
	}
}

void Awake()
{
	ms_Instance = this;
}

//=============================================================

// 스크린 이펙트 off 
public void SetUnavtiveScreenEffet()
{
	// Goes through ms_Inst rather than this, so it acts on whichever instance ran Awake last.
	foreach(GameObject kScreenObj in ms_Inst.akScreenEffect)
	{
		kScreenObj.SetActive(false);
	}
}

}
