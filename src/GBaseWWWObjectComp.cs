/*
 * Downloads text or an image from a URI in a coroutine and hands itself to a callback when the
 * request finishes. GetUriData stores the URI, type and callback and starts LoadData; the callback
 * then reads the result through m_kWWW or GetText.
 */
using System.Collections;
using UnityEngine;

public class GBaseWWWObjectComp : MonoBehaviour
{
	public enum eDataType
	{
		eDataType_Text = 1,
		eDataType_Image,
	};

	public delegate void CallBack_LoadComplete( GBaseWWWObjectComp kWWWMine );

	public WWW	m_kWWW = null;
	public CallBack_LoadComplete m_CallBackLoadComplete;

	private string m_kStrURI = string.Empty;
	private eDataType m_eDataType = eDataType.eDataType_Text;


	public void DeleteData()
	{
		// Remove(0) yields an empty string.
		m_kStrURI = m_kStrURI.Remove( 0 );
		m_kWWW	= null;
	}


	/// <summary>
	/// 웹에서 텍스트, 이미지를 받아 옵니다.
	/// </summary>
	public void GetUriData( string strUri, eDataType eDataType, CallBack_LoadComplete CallBack )
	{
		m_kStrURI	= strUri;
		m_eDataType	= eDataType;
		m_CallBackLoadComplete = CallBack;
		StartCoroutine( LoadData() );
	}


	IEnumerator LoadData()
	{
		m_kWWW	= new WWW( m_kStrURI );
		yield return m_kWWW;

		// Runs once the request has finished; the callback gets this component and reads the
		// result from m_kWWW.
		m_CallBackLoadComplete( this );
	}


	/// <summary>
	/// 로드된 파일의 내용 출력
	/// </summary>
	public string GetText()
	{
		// The text becomes UTF-8 bytes, then Base64, then the same bytes again, which are decoded
		// back into a string.
		byte[] utfBytes = System.Text.Encoding.UTF8.GetBytes( m_kWWW.text.ToString() );
		string UtfString = System.Convert.ToBase64String( utfBytes );

		byte[] ansiBytes = System.Convert.FromBase64String( UtfString );

		return System.Text.Encoding.UTF8.GetString( ansiBytes );
	}

}
