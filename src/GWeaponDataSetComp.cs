using UnityEngine;

/// <summary>
/// Inspector-filled effect and sound objects for one weapon.
/// </summary>
[AddComponentMenu("BlackBox/DataSet/WeaponDataSetComp")]
public class GWeaponDataSetComp : MonoBehaviour
{
	// ★★★ Effect.
	public GameObject m_kBulletEffect;        // 탄피.
	/// <summary>
	/// Several muzzle effects can be set.
	/// </summary>
	public GameObject[] m_akBlastEffect;       // 총구.
	
	// ★★★ Sound.
	public GameObject m_kShotSound;      // 격발음.
	public GameObject m_kReloadSound;    // 장전음.
		
	// Use this for initialization
	void Start ()
	{	}
}
