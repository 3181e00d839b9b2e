using UnityEngine;

public class GEffectComp : MonoBehaviour
{	
// 시작
void Start()
{

}

// 해당 오브젝트 비 활성화 
public void SetUnactive()
{
	// 해당 오브젝트 비 활성화 
	gameObject.SetActive(false);
}


// 결과 화면으로 이동 
public void GoResultFrame()
{
	// 결광 화면으로 이동 
	GGame_App.ms_Inst.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_Result , "Result" , string.Empty);
}
}
