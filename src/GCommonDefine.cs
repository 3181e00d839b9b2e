/*
 * Shared enums: game screen frames numbered from eFrm_None (0) to eFrm_Tutorial (8), and model
 * part kinds.
 */
using UnityEngine;

public class GCommonDefine
{
	public enum eGAME_FRAME
	{
		eFrm_None = 0,
		eFrm_Logo,
		eFrm_Login,
		eFrm_MainMenu,
		eFrm_Game,
		eFrm_Result,
		eFrm_Record,
		eFrm_ItemShop,
		eFrm_Tutorial
	}

	// 항목데이터의 종류 및 위치 정보
	public enum eModelParts
	{
		ePart_None = 0,
		ePart_Suits,
		ePart_Max,
	}
}
