using UnityEngine;

//========================================================
//현재 게임에서 공용으로 사용하는 값들.
public class GCommonValues
{
	/// <summary>
	/// Shared public scratch values; any code may overwrite them, so never hold one across calls.
	/// </summary>
	public static int iwsValue		= 0;	//Static int with Start
	public static float fwsValue	= 0;	//Static float with Start
	public static string swsValue	= string.Empty;	//Static string with Start
	public static string strDebugMsg	= string.Empty;
	public static long lwsValue		= 0;
	public static bool bValue		= false;
	public static Vector3 vVec3 = Vector3.zero;	//원자재용 벡터.

	/// <summary>
	/// Three-component Color keeps alpha at 1.
	/// </summary>
	public static Color kDisableColor = new Color(0.25f, 0.25f, 0.25f);
}
