/*
 * Toggles game time between running and paused with Q, and saves a screenshot with F12. Both are
 * handled in LateUpdate.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/DataSet/ScreenOperator")]
public class GScreenOperatorComp:MonoBehaviour
{
	public string strPath = string.Empty;
	public string strShotFileName = "Screenshot.png";
	float fGameTime = 1.0f;

	// Use this for initialization
	void Start () {
		GInput.sCreateInstance();
	}
	
	// Update is called once per frame
	void LateUpdate () {
	
		if(Input.GetKeyDown(KeyCode.Q))
		{
			// fGameTime alternates between 1 and 0, so each press flips timeScale between normal
			// speed and fully paused.
			Time.timeScale = fGameTime = 1.0f- fGameTime;
			 
		}
		if(Input.GetKeyDown(KeyCode.F12))
		{
			// The file path is strPath joined directly to the file name, so strPath must end with
			// a separator if it names a folder.
			Application.CaptureScreenshot(strPath + strShotFileName);
			Debug.Log("Save ScreenShot: " + strPath + strShotFileName);
		}
	}
}
