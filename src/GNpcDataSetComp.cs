using UnityEngine;

/// <summary>
/// Inspector-filled links for an NPC: its effects, weapon sockets, attach sockets and fire sockets;
/// it holds no logic.
/// </summary>
[AddComponentMenu("BlackBox/DataSet/NpcDataSetComp")]
public class GNpcDataSetComp : MonoBehaviour
{
	// ★★★ Effect.
	public GameObject m_kBulletEffect;      // 탄피.
	public GameObject m_kBlastEffect;       // 총구.
	
	// ★★★ LinkItem.
	public GameObject kMainWpSocket;   // 주무장.
	public GameObject kSubWpSocket;    // 보조무장.
	public GameObject kShieldSocket;   // 방패.

	// ★★★ NpcLinkItem.	
	public GameObject kAttachSocket1;   // Socket1.
	public GameObject kAttachSocket2;   // Socket2.
	public GameObject kAttachSocket3;   // Socket3.
	public GameObject kAttachSocket4;   // Socket4.

	// ★★★ NpcLinkFire.
	public GameObject kFireSocket1;     // Socket1.
	public GameObject kFireSocket2;     // Socket2.
	public GameObject kFireSocket3;     // Socket3.
	public GameObject kFireSocket4;     // Socket4.
	public GameObject kFireSocket5;     // Socket5.
	public GameObject kFireSocket6;     // Socket6.

	// Use this for initialization
	void Start()
	{	}
}
