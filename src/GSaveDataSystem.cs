/*
 * Stores typed values in Unity PlayerPrefs as strings, optionally encrypted with TripleDES and
 * Base64-encoded. sCreateInstance makes a single instance, reached through ms_Inst. Callers fill
 * an stSaveDataNode with a key, a value type and a value, then call SaveData, or call LoadData to
 * fill the node from the stored string. Encryption is off until CreateEncrypt runs, and the same
 * setting must hold at load as at save. Otherwise the stored text is decoded or parsed in the
 * wrong form. Save flushes PlayerPrefs to storage.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

//========================================================
public class GSaveDataSystem
{
	private bool	m_IsEncrypt;
	private MD5		m_kMD5;
	private MD5		m_kMD5Hash;
	private byte[]	m_byteSecret;
	/// <summary>
	/// Scratch fields shared by the save, load and key-check methods. Each call overwrites them, so
	/// their contents only mean something within one call.
	/// </summary>
	private string	m_wstrHashKey		= string.Empty;
	private string	m_wstrEncrytData	= string.Empty;

	private static GSaveDataSystem ms_Instance = null;
	public static GSaveDataSystem ms_Inst	{	get {	return	ms_Instance;	}	}

	//---------------------------------------------------------
	public GSaveDataSystem()
	{
	}

	//---------------------------------------------------------
	public static bool sCreateInstance()
	{
		ms_Instance	= new GSaveDataSystem();
		ms_Instance.Create();
		return	true;
	}

	//---------------------------------------------------------
	public static void sRelease()
	{
		// This dereferences the instance, so it must follow sCreateInstance.
		ms_Instance.Release();
		ms_Instance = null;
	}

	//---------------------------------------------------------
	public void Create()
	{
	}

	//---------------------------------------------------------
	public void Release()
	{
		m_kMD5Hash		= null;
		m_byteSecret	= null;
	}

	//---------------------------------------------------------
	public void SetupData()
	{
	}

	//---------------------------------------------------------
	public void DeleteData()
	{
	}

	//---------------------------------------------------------
	public void CreateEncrypt()
	{
		m_IsEncrypt = true;
		string strSecret = "SAVE_DATA_SECRET_PLACEHOLDER";
		m_kMD5		= MD5.Create();
		m_kMD5Hash	= new MD5CryptoServiceProvider();
		// MD5 gives a 16-byte digest, which TripleDES accepts as a two-part key. SaveData and
		// LoadData read this field whenever m_IsEncrypt is set, and this method sets both
		// together.
		m_byteSecret	= m_kMD5Hash.ComputeHash( Encoding.UTF8.GetBytes( strSecret ) );
	}

	//---------------------------------------------------------
	public void Save()	{	PlayerPrefs.Save();	}

	//---------------------------------------------------------
	public bool IsHaskey( string strKey )
	{
		m_wstrHashKey = strKey;
		return	PlayerPrefs.HasKey( m_wstrHashKey );
	}

	//---------------------------------------------------------
	public void SaveData( ref stSaveDataNode kDataNode )
	{
		m_wstrHashKey = kDataNode.m_strKey;
		switch( kDataNode.m_eValueType )
		{
		case eValueType.eValue_Int:
			m_wstrEncrytData = kDataNode.m_iValue.ToString();
			break;
		case eValueType.eValue_Float:
			m_wstrEncrytData = kDataNode.m_fValue.ToString();
			break;
		case eValueType.eValue_String:
			m_wstrEncrytData = kDataNode.m_strValue;
			break;
		}

		if( m_IsEncrypt )
		{
			byte[]	abyteData	= Encoding.UTF8.GetBytes( m_wstrEncrytData );
			TripleDES	kDes	= new TripleDESCryptoServiceProvider();
			kDes.Key	= m_byteSecret;
			// Uses ECB with the provider's default PKCS7 padding. LoadData's decryptor uses the
			// same key and mode, which is what lets the round trip return the original text.
			kDes.Mode	= CipherMode.ECB;
			ICryptoTransform	kTransform	= kDes.CreateEncryptor();
			byte[]	abyteResult	= kTransform.TransformFinalBlock( abyteData, 0, abyteData.Length );
			m_wstrEncrytData	= System.Convert.ToBase64String( abyteResult );
		}
		// Every value type is stored with SetString, so the type is known only from the node the
		// caller later passes to LoadData.
		PlayerPrefs.SetString( m_wstrHashKey, m_wstrEncrytData );
	}

	//---------------------------------------------------------
	public bool LoadData( ref stSaveDataNode kDataNode )
	{
		m_wstrHashKey		= kDataNode.m_strKey;
		// No HasKey check is made here; IsHaskey can be called first to learn whether the key
		// exists.
		m_wstrEncrytData	= PlayerPrefs.GetString( m_wstrHashKey );

		if( m_IsEncrypt )
		{
			byte[]	abyteData	= System.Convert.FromBase64String( m_wstrEncrytData );
			TripleDES	kDes	= new TripleDESCryptoServiceProvider();
			kDes.Key	= m_byteSecret;
			kDes.Mode	= CipherMode.ECB;
			ICryptoTransform	kTransform	= kDes.CreateDecryptor();
			byte[]	abyteResult	= kTransform.TransformFinalBlock( abyteData, 0, abyteData.Length );
			m_wstrEncrytData	= Encoding.UTF8.GetString( abyteResult );
		}

		switch( kDataNode.m_eValueType )
		{
		case eValueType.eValue_Int:
			// Parse throws on text that is not a number, such as a string value loaded as an int.
			kDataNode.m_iValue = int.Parse( m_wstrEncrytData );
			break;
		case eValueType.eValue_Float:
			kDataNode.m_fValue = float.Parse( m_wstrEncrytData );
			break;
		case eValueType.eValue_String:
			kDataNode.m_strValue = m_wstrEncrytData;
			break;
		}
		// Returns true on every path that does not throw.
		return	true;
	}

	//---------------------------------------------------------
	public void DeleteData( string kDelKey )
	{
		if( !IsHaskey( kDelKey ) )	return;

		PlayerPrefs.DeleteKey( kDelKey );
	}

	//---------------------------------------------------------
	public bool SaveDataStringParser( ref string strParserData, out ArrayList akOutWord, char cSeparation )
	{
		// Splits on cSeparation. For example, "a,b,,c" with ',' gives "a", "b", "" and "c",
		// because each separator adds the word built so far, even an empty one. Empty input gives
		// an empty list.
		akOutWord	= new ArrayList();
		string	strWord	= string.Empty;
		char[]	acData	= strParserData.ToCharArray();
		int		iLength	= acData.Length;
		bool	bHasWord	= false;

		for( int i = 0; i < iLength; i++ )
		{
			if( acData[ i ] != cSeparation )
			{
				bHasWord	= true;
				strWord		+= acData[ i ];
			}
			else
			{
				bHasWord	= false;
				akOutWord.Add( strWord );
				strWord		= string.Empty;
			}
		}

		// Text after the last separator is added only if it is non-empty. So "a," gives only "a",
		// while ",a" gives "" and "a".
		if( bHasWord )	akOutWord.Add( strWord );

		return	true;
	}

	//---------------------------------------------------------
	public struct stSaveDataNode
	{
		public eValueType	m_eValueType;
		public string		m_strKey;
		public int			m_iValue;
		public float		m_fValue;
		public string		m_strValue;

		/// <summary>
		/// Resets every field except m_eValueType, which the caller sets separately.
		/// </summary>
		public void SetupData()
		{
			m_strKey	= string.Empty;
			m_iValue	= 0;
			m_fValue	= 0.0f;
			m_strValue	= string.Empty;
		}

		public void DeleteData()
		{
			m_strKey	= string.Empty;
			m_iValue	= 0;
			m_fValue	= 0.0f;
			m_strValue	= string.Empty;
		}
	};

	//---------------------------------------------------------
	public enum eValueType : int
	{
		eValue_None,
		eValue_Int,
		eValue_Float,
		eValue_String,
	};
}
