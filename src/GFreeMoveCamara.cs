/*
 * Flies the object with the W, A, S and D keys and turns it while the right mouse button is held.
 * Yaw and pitch build up in two angle fields and are applied on top of the rotation captured at
 * start. Each key latches a flag in m_bPress on key-down and clears it on key-up, so movement
 * repeats every frame in between. Speeds are scaled by frame time, so motion does not depend on
 * frame rate.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/PlugIn/FreeMoveCamara")]
public class GFreeMoveCamara : MonoBehaviour
{
	public float m_fMoveSpeed = 30.0f;
	public float m_fRotateSpeed = 200.0f;
	float m_fAngleH;
	float m_fAngleV;
	Quaternion m_kOrgLocalRot;

	/// <summary>
	/// Holds 1 or -1 and is refreshed each frame from m_InvAngleY, so toggling the public flag
	/// while running takes effect on the next frame.
	/// </summary>
	float m_fInvAngleY = 1.0f;
	public bool m_InvAngleY = false;

	// 0: forward, 1: backward, 2: right, 3: left, 4: right mouse button.
	bool[] m_bPress = new bool[5];

	// Use this for initialization
	void Start ()
	{
		// Captured once, so the angle offsets in Update are applied relative to the object's
		// placement in the scene.
		m_kOrgLocalRot = transform.localRotation;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_InvAngleY )
            m_fInvAngleY = -1.0f;
		else
            m_fInvAngleY = 1.0f;
		
		// GetKeyDown is true on only one frame, so the latched flag keeps the move applied every
		// frame until the matching GetKeyUp clears it.
		if( Input.GetKeyDown("w") || m_bPress[0] )
		{
			transform.position += transform.forward * m_fMoveSpeed * Time.deltaTime;
			m_bPress[0] = true;
		}
		if( Input.GetKeyUp("w") && m_bPress[0] )
		{
			m_bPress[0] = false;
		}
		
		if( Input.GetKeyDown("s") || m_bPress[1] )
		{
			transform.position += transform.forward * -1.0f * m_fMoveSpeed * Time.deltaTime;
			m_bPress[1] = true;
		}
		if( Input.GetKeyUp("s") && m_bPress[1] )
		{
			m_bPress[1] = false;
		}
		
		if( Input.GetKeyDown("d") || m_bPress[2] )
		{
			transform.position += transform.right * m_fMoveSpeed * Time.deltaTime;
			m_bPress[2] = true;
		}
		if( Input.GetKeyUp("d") && m_bPress[2] )
		{
			m_bPress[2] = false;
		}
		
		if( Input.GetKeyDown("a") || m_bPress[3] )
		{
			transform.position += transform.right * -1.0f * m_fMoveSpeed * Time.deltaTime;
			m_bPress[3] = true;
		}
		if( Input.GetKeyUp("a") && m_bPress[3] )
		{
			m_bPress[3] = false;
		}
			
		if( Input.GetMouseButtonDown(1) || m_bPress[4])
		{
			// Mouse deltas are clamped to plus or minus 1 per frame, so at the default 200 degrees
			// per second and 60 fps, each frame turns at most about 3.3 degrees.
			m_fAngleH += Mathf.Clamp( Input.GetAxis("Mouse X"), -1.0f, 1.0f ) * (m_fRotateSpeed * Time.deltaTime);
			m_fAngleV += m_fInvAngleY * (Mathf.Clamp( Input.GetAxis("Mouse Y"), -1.0f, 1.0f ) * (m_fRotateSpeed * Time.deltaTime));
			
			m_bPress[4] = true;
		}
		
		if( Input.GetMouseButtonUp(1) && m_bPress[4] )
		{
			m_bPress[4] = false;
		}			
		
		// Rebuilding from the stored start rotation every frame makes the angles absolute offsets,
		// with pitch about X and yaw about Y and no roll.
		transform.localRotation = Quaternion.Euler( m_fAngleV, m_fAngleH, 0.0f ) * m_kOrgLocalRot;
	}
}
