/*
 * Scrolls a material's UV offset over time. Start checks that a material is set and that its
 * shader's name contains GShader. Update adds _ScrollDirection times frame time to a running
 * offset and writes it to _ScrollRange each frame.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/GShader/GShader_MoveUV")]
public class GShader_MoveUV : MonoBehaviour
{
	public Material m_kTargetMaterial = null;
	private bool m_bCreate = true;
	
	private Vector4 m_vSDir;
	private Vector4 m_vSRange;
	
	// Use this for initialization
	void Start ()
	{
		if( m_kTargetMaterial == null )
		{
			m_bCreate = false;
			Debug.Log( "GShader::Error::타켓 메터리얼을 지정하세요." );
		}
		else
		{
			if( m_kTargetMaterial.shader == null )
			{
				m_bCreate = false;
				Debug.Log( "GShader::Error::메터리얼 안에 쉐이더가 업습니다." );
				return;
			}
			
			if( m_kTargetMaterial.shader.name.Contains( "GShader" ) == false )
			{
				m_bCreate = false;
				Debug.Log( "GShader::Error::타켓 메터리얼이 GShader 계열이 아닙니다." );
				return;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_bCreate == false )
		{
			return;
		}		
		
		m_vSDir = m_kTargetMaterial.GetVector("_ScrollDirection");
		
		m_vSRange.x += (Time.deltaTime * m_vSDir.x);
		m_vSRange.y += (Time.deltaTime * m_vSDir.y);
		// Only x and y carry offsets; z and w are zeroed every frame.
		m_vSRange.z = 0.0f;
		m_vSRange.w = 0.0f;
		
		// Each axis is wrapped by 10 when it leaves the range -10 to 10, for example 10.3 becomes
		// 0.3, which keeps the running offset bounded.
		if( m_vSRange.x > 10.0f )
		{
			m_vSRange.x -= 10.0f;
		}
		
		if( m_vSRange.x < -10.0f )
		{
			m_vSRange.x += 10.0f;
		}
		
		if( m_vSRange.y > 10.0f )
		{
			m_vSRange.y -= 10.0f;
		}
		
		if( m_vSRange.y < -10.0f )
		{
			m_vSRange.y += 10.0f;
		}
		
		m_kTargetMaterial.SetVector("_ScrollRange", m_vSRange);
	}
}
