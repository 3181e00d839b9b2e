using UnityEngine;

/// <summary>
/// Inspector-filled links from a character model to its body parts and weapon sockets; it holds no
/// logic.
/// </summary>
[AddComponentMenu("BlackBox/DataSet/ModelDataSetComp")]
public class GModelDataSetComp : MonoBehaviour
{
	// ★★★ Part.
	public GameObject kPart_Cap;       // 캡.
	public GameObject kPart_Hair;      // 머리.
	public GameObject kPart_Face;      // 얼굴.
	public GameObject kPart_Beard;     // 수염.
	public GameObject kPart_FaceDeco;  // 얼굴 장식.
	public GameObject kPart_Goggle;    // 고글.

	public GameObject kPart_Shoulder;  // 어깨.	
	public GameObject kPart_Chest;     // 가슴.
	public GameObject kPart_ChestDeco; // 가슴 장식.
	public GameObject kPart_Back;      // 등.
	public GameObject kPart_Elbow;     // 팔꿈치.
	public GameObject kPart_Hands;     // 손.

	public GameObject kPart_Waist;     // 허리.
	public GameObject kPart_Legs;      // 다리.
	public GameObject kPart_Knee;      // 무릎.
	public GameObject kPart_Feet;      // 발.

	// ★★★ LinkItem.
	public GameObject kMainWpSocket;   // 주무장.
	public GameObject kSubWpSocket;    // 보조무장.
	public GameObject kShieldSocket;   // 방패.
	
	// Use this for initialization
	void Start()
	{	}
}
