/*
 * Static integer and float helpers plus an integer rectangle test; the singleton instance holds no
 * state.
 */
using UnityEngine;

public class GMath {

	
	public GMath (){ }
	
	private static GMath	ms_Instance = null;

	public static GMath	ms_Inst {
		get{ return ms_Instance; }
	}

	public static void	sCreateInstance ()
	{
		if( ms_Instance != null ) return;
		
		ms_Instance = new GMath ();
	}

	public static void	sRelease ()
	{
	}


	/// <summary>
	/// Wraps to the opposite end when out of range: (5, 0, 4) gives 0 and (-1, 0, 4) gives 4.
	/// </summary>
	public static int sCycleRound( int iValue ,int iMin ,int iMax ){
		if (iValue < iMin) {			
			iValue = iMax;		
		} else if(iValue > iMax) {
			iValue = iMin;
		} 

		return iValue;
	}

	/// <summary>
	/// Values at or beyond ±1 are truncated toward zero to a whole number, so 1.7 gives 1 and -2.5
	/// gives -2; values strictly between pass unchanged.
	/// </summary>
	public static float sClamp_11( float fValue ){
		if(fValue <= -1.0f || fValue >= 1.0f){
			fValue = (int)fValue;
		}		
		return fValue;
	}

	public static float sClamp( float fValue ,float fMin , float fMax ) {
		if( fValue < fMin ) {
			return fValue = fMin;
		} else if( fValue > fMax ) {
			return fValue = fMax;
		}

		return fValue;				
	}

	public struct stBound
	{
		public int sX;
		public int sY;
		public int eX;
		public int eY;
	} ;


	public static void sSetBoundArea( ref stBound kBound, int sX, int sY, int eX, int eY )
	{
		kBound.sX = sX;
		kBound.sY = sY;
		kBound.eX = eX;
		kBound.eY = eY;
	}

	public static bool sIncludePoint( ref stBound kBound, int iX, int iY ) 
	{
		if( ( iX >= kBound.sX && iX <= kBound.eX ) &&
			( iY >= kBound.sY && iY <= kBound.eY ) ) 
			return true;

		return false;
	}





	/// <summary>
	/// Raises fX to the power iLoop by repeated multiplication; (2, 3) gives 8, and an iLoop of
	/// zero or less gives 1.
	/// </summary>
	public static float	CalX3FuctionValue( float fX, int iLoop )
	{
		float fResult = 1.0f;
		for( int i = 0; i < iLoop; ++i )
			fResult *= fX;

		return fResult;
	}

}
