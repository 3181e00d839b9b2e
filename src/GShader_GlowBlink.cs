/*
 * Animates a glow shader's blink alpha on a target material. Start checks that a material is set
 * and that its shader's name contains both GShader and Glow. Update then moves _GlowBlinkAlpha
 * back and forth between 0 and 1, or holds it at 1 when blinking is off.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/GShader/GShader_GlowBlink")]
public class GShader_GlowBlink : MonoBehaviour
{
	public Material m_kTargetMaterial = null;
	/// <summary>
	/// Cleared by any failed check in Start; while it is false, Update returns at once and never
	/// touches the material.
	/// </summary>
	private bool m_bCreate = true;
	
	private bool m_bIncDir = true;
	private float m_fItensAlpha = 0.0f;
	private float m_fBrightSpeed = 2.0f;
	private float m_fMoveDelta = 0.0f;
	public bool m_IsBlink = true;
	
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
			
			if( m_kTargetMaterial.shader.name.Contains( "Glow" ) == false )
			{
				m_bCreate = false;
				Debug.Log( "GShader::Error::Glow 계열의 쉐이더가 아닙니다." );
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

		if( m_IsBlink == false )
		{
			m_fItensAlpha = 1.0f;
			m_kTargetMaterial.SetFloat( "_GlowBlinkAlpha", m_fItensAlpha );
			return;
		}
		
		// The speed is read from the material every frame, so edits to it apply at once; at speed
		// 2 a full rise from 0 to 1 takes half a second.
		m_fBrightSpeed = m_kTargetMaterial.GetFloat("_GlowBlinkSpeed");		
		m_fMoveDelta = Time.deltaTime * m_fBrightSpeed;
		
		if( m_bIncDir == true )
		{
			m_fItensAlpha += m_fMoveDelta;
			// Clamping at each end and flipping direction gives a linear rise and fall between 0
			// and 1.
			if( m_fItensAlpha >= 1.0f )
			{
				m_fItensAlpha = 1.0f;
				m_bIncDir = false;
			}
		}
		else
		{
			m_fItensAlpha -= m_fMoveDelta;
			if( m_fItensAlpha <= 0.0f )
			{
				m_fItensAlpha = 0.0f;
				m_bIncDir = true;
			}		
		}
		
		m_kTargetMaterial.SetFloat( "_GlowBlinkAlpha", m_fItensAlpha );
	}
}
