using UnityEngine;

/// <summary>
/// Empty class with only a constructor.
/// </summary>
public class GTemplate
{
	/*****************************************************************************************
	함수명 : GTemplate()
	함수요약 : 생성자입니다.
	반환 : void
	******************************************************************************************/	
	public GTemplate()
	{

	}
}
