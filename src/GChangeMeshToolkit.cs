/*
 * Builds a preview character from a base prefab and lets inspector fields swap its body parts and
 * attach weapons while it runs. UpdateBaseObject keeps one copy of m_kBaseModel at the origin and
 * reads its GModelDataSetComp, which is both the table of current part objects and the holder of
 * the weapon sockets. Each Update first rebuilds that copy if the base prefab changed. It then
 * compares every public part flag and weapon field with its private applied value and acts only on
 * a difference: a set flag copies the part from m_kTargetModel, a cleared flag restores it from a
 * fresh copy of the base prefab, and a changed weapon is copied onto its socket.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/DataSet/ChangeMeshToolkit")]
public class GChangeMeshToolkit : MonoBehaviour
{
	// Model Default Mesh Object , from Editor Resource
	public GameObject							m_kBaseModel;
	/// <summary>
	/// The last m_kBaseModel value acted on; UpdateBaseObject rebuilds only when the field no
	/// longer equals it, so reassigning the same prefab does nothing.
	/// </summary>
	private GameObject							m_PreBaseObject = null;
	/// <summary>
	/// The scene copy of the base prefab that parts are swapped on and weapons are hung from; it is
	/// null while no valid base is loaded.
	/// </summary>
	private GameObject							m_kCurBaseModel = null;

	// Target Mesh Object, from Editor Resource
	public GameObject							m_kTargetModel;

	// Base Model Part Script Container
	private GModelDataSetComp					m_kBasePartScr = null;
	// Target Model Part Script Container
	private GModelDataSetComp					m_kTargetPartScr = null;

	// Weapone Model Part Container
	// Main
	public GameObject							m_kMainWeaponObj = null;
	/// <summary>
	/// The prefab that the main weapon copy was last made from; each frame it is compared with
	/// m_kMainWeaponObj to detect a change.
	/// </summary>
	private GameObject							m_kCurMainWeaponObj = null;
	/// <summary>
	/// The instance attached to the main socket; it is destroyed before any replacement is made.
	/// </summary>
	private GameObject							m_kCopyMainWeaponObj = null;
	// Sub
	public GameObject							m_kSubWeaponObj = null;
	/// <summary>
	/// Same roles as the main weapon pair, for the sub weapon socket.
	/// </summary>
	private GameObject							m_kCurSubWeaponObj = null;
	private GameObject							m_kCopySubWeaponObj = null;
	// Shield
	public GameObject							m_kShieldObj = null;
	/// <summary>
	/// Same roles again, for the shield socket.
	/// </summary>
	private GameObject							m_kCurShieldObj = null;
	private GameObject							m_kCopyShieldObj = null;

	// Part to be changed
	public bool									m_bPart_Cap = false;
	/// <summary>
	/// Each private Cur flag is the value last applied for the public flag above it: true means the
	/// part comes from the target model, false means the base model's own part.
	/// </summary>
	private bool								m_bCurPart_Cap = false;
	public bool									m_bPart_Hair = false;
	private bool								m_bCurPart_Hair = false;
	public bool									m_bPart_Face = false;
	private bool								m_bCurPart_Face = false;
	public bool									m_bPart_Beard = false;
	private bool								m_bCurPart_Beard = false;
	public bool									m_bPart_FaceDeco = false;
	/// <summary>
	/// Applied value for m_bPart_FaceDeco, the one pair whose names differ.
	/// </summary>
	private bool								m_bCurPart_Deco = false;
	public bool									m_bPart_Goggle = false;
	private bool								m_bCurPart_Goggle = false;
	public bool									m_bPart_Shoulder = false;
	private bool								m_bCurPart_Shoulder = false;
	public bool									m_bPart_Chest = false;
	private bool								m_bCurPart_Chest = false;
	public bool									m_bPart_ChestDeco = false;
	private bool								m_bCurPart_ChestDeco = false;
	public bool									m_bPart_Back = false;
	private bool								m_bCurPart_Back = false;
	public bool									m_bPart_Elbow = false;
	private bool								m_bCurPart_Elbow = false;
	public bool									m_bPart_Hands = false;
	private bool								m_bCurPart_Hands = false;
	public bool									m_bPart_Waist = false;
	private bool								m_bCurPart_Waist = false;
	public bool									m_bPart_Legs = false;
	private bool								m_bCurPart_Legs = false;
	public bool									m_bPart_Knee = false;
	private bool								m_bCurPart_Knee = false;
	public bool									m_bPart_Feet = false;
	private bool								m_bCurPart_Feet = false;

	// Parts Structure Number
	private enum eModel_Part
	{
		/// <summary>
		/// Values run from 1 (Cap) to 16 (Feet); sSetPartTransform and sGetPartTransform match
		/// these numbers, and 0 or 17 select no part.
		/// </summary>
		ePart_None = 0,
		ePart_Cap,			// 머리
		ePart_Hair,			// 머리카락
		ePart_Face,			// 얼굴
		ePart_Beard,			// 수염
		ePart_FaceDeco,		// 얼굴장식
		ePart_Goggle,			// 고글
		ePart_Shoulder,		// 어깨
		ePart_Chest,		// 상체
		ePart_ChestDeco,	// 상체장식
		ePart_Back,			// 등
		ePart_Elbow,		// 팔꿈치
		ePart_Hands,		// 손
		ePart_Waist,		// 허리
		ePart_Legs,			// 다리
		ePart_Knee,			// 무릎
		ePart_Feet,			// 발
		ePart_Max,
	}

	void Start()
	{
		// UpdateBaseObject runs here so the copy exists before the first Update; when Update calls
		// it again, the change check returns at once.
		SetupData();

		// The tool object is placed at the origin with the identity rotation (0,0,0,1), the same
		// pose every copy below is created with.
		transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		transform.rotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);

		// 기본 Mesh를 설정 합니다.
		UpdateBaseObject();
	}

	void Update()
	{
		// 기본 Mesh를 갱신 합니다.
		UpdateBaseObject();

		// 파트를 갱신 합니다.
		// Cap
		if (m_bPart_Cap != m_bCurPart_Cap)
		{
			// The applied flag is updated before the call, so a part that cannot change (for
			// example with no target model) is not retried until its flag is toggled again.
			m_bCurPart_Cap = m_bPart_Cap;
			UpdatePartObject(m_bCurPart_Cap, eModel_Part.ePart_Cap);
		}
		if (m_bPart_Hair != m_bCurPart_Hair)
		{
			m_bCurPart_Hair = m_bPart_Hair;
			UpdatePartObject(m_bCurPart_Hair, eModel_Part.ePart_Hair);
		}
		if (m_bPart_Face != m_bCurPart_Face)
		{
			m_bCurPart_Face = m_bPart_Face;
			UpdatePartObject(m_bCurPart_Face, eModel_Part.ePart_Face);
		}
		if (m_bPart_Beard != m_bCurPart_Beard)
		{
			m_bCurPart_Beard = m_bPart_Beard;
			UpdatePartObject(m_bCurPart_Beard, eModel_Part.ePart_Beard);
		}
		if (m_bPart_FaceDeco != m_bCurPart_Deco)
		{
			m_bCurPart_Deco = m_bPart_FaceDeco;
			UpdatePartObject(m_bCurPart_Deco, eModel_Part.ePart_FaceDeco);
		}
		if (m_bPart_Goggle != m_bCurPart_Goggle)
		{
			m_bCurPart_Goggle = m_bPart_Goggle;
			UpdatePartObject(m_bCurPart_Goggle, eModel_Part.ePart_Goggle);
		}
		if (m_bPart_Shoulder != m_bCurPart_Shoulder)
		{
			m_bCurPart_Shoulder = m_bPart_Shoulder;
			UpdatePartObject(m_bCurPart_Shoulder, eModel_Part.ePart_Shoulder);
		}
		if (m_bPart_Chest != m_bCurPart_Chest)
		{
			m_bCurPart_Chest = m_bPart_Chest;
			UpdatePartObject(m_bCurPart_Chest, eModel_Part.ePart_Chest);
		}
		if (m_bPart_ChestDeco != m_bCurPart_ChestDeco)
		{
			m_bCurPart_ChestDeco = m_bPart_ChestDeco;
			UpdatePartObject(m_bCurPart_ChestDeco, eModel_Part.ePart_ChestDeco);
		}
		if (m_bPart_Back != m_bCurPart_Back)
		{
			m_bCurPart_Back = m_bPart_Back;
			UpdatePartObject(m_bCurPart_Back, eModel_Part.ePart_Back);
		}
		if (m_bPart_Elbow != m_bCurPart_Elbow)
		{
			m_bCurPart_Elbow = m_bPart_Elbow;
			UpdatePartObject(m_bCurPart_Elbow, eModel_Part.ePart_Elbow);
		}
		if (m_bPart_Hands != m_bCurPart_Hands)
		{
			m_bCurPart_Hands = m_bPart_Hands;
			UpdatePartObject(m_bCurPart_Hands, eModel_Part.ePart_Hands);
		}
		if (m_bPart_Waist != m_bCurPart_Waist)
		{
			m_bCurPart_Waist = m_bPart_Waist;
			UpdatePartObject(m_bCurPart_Waist, eModel_Part.ePart_Waist);
		}
		if (m_bPart_Legs != m_bCurPart_Legs)
		{
			m_bCurPart_Legs = m_bPart_Legs;
			UpdatePartObject(m_bCurPart_Legs, eModel_Part.ePart_Legs);
		}
		if (m_bPart_Knee != m_bCurPart_Knee)
		{
			m_bCurPart_Knee = m_bPart_Knee;
			UpdatePartObject(m_bCurPart_Knee, eModel_Part.ePart_Knee);
		}
		if (m_bPart_Feet != m_bCurPart_Feet)
		{
			m_bCurPart_Feet = m_bPart_Feet;
			UpdatePartObject(m_bCurPart_Feet, eModel_Part.ePart_Feet);
		}


		// 무기를 갱신 합니다.
		// The sockets are fields of m_kBasePartScr, which is null until a base model with
		// GModelDataSetComp has been created; a weapon set before that is applied then.
		if (m_kBasePartScr == null) return;

		// Main Weapone
		if (m_kMainWeaponObj != m_kCurMainWeaponObj)
		{
			// The fields are passed by ref, so UpdateWeaponeObject writes the applied prefab and
			// the new copy straight into this component's state.
			UpdateWeaponeObject(	ref m_kMainWeaponObj,
									ref m_kCurMainWeaponObj,
									ref m_kCopyMainWeaponObj,
									ref m_kBasePartScr.kMainWpSocket);
		}

		// Sub Weapone
		if (m_kSubWeaponObj != m_kCurSubWeaponObj)
		{
			UpdateWeaponeObject(	ref m_kSubWeaponObj,
									ref m_kCurSubWeaponObj,
									ref m_kCopySubWeaponObj,
									ref m_kBasePartScr.kSubWpSocket);
		}

		// Shield
		if (m_kShieldObj != m_kCurShieldObj)
		{
			UpdateWeaponeObject(	ref m_kShieldObj,
									ref m_kCurShieldObj,
									ref m_kCopyShieldObj,
									ref m_kBasePartScr.kShieldSocket);
		}
	}

	private void SetupData()
	{

	}

	// 기본 Mesh Object 업데이트
	void UpdateBaseObject()
	{
		// Uses Unity object equality; a reference equal to the one last handled, including both
		// being null, means no rebuild.
		if (m_kBaseModel == m_PreBaseObject) return;
		m_PreBaseObject = m_kBaseModel;

		// 카피 되었던 이전 메쉬는 없앱니다.
		Debug.Log("** ChangeMesh: 기본 메쉬 변경 시작");

		if(m_kCurBaseModel != null)
		{
			Destroy(m_kCurBaseModel);
			m_kCurBaseModel = null;
			// The weapons and parts went with the old copy, so they are applied again to the new one.
			m_kCurMainWeaponObj = m_kCurSubWeaponObj = m_kCurShieldObj = null;
			// Setting every applied flag to false makes each part whose public flag is true differ
			// again, so Update swaps it onto the new copy; parts left false already match the
			// fresh base.
			m_bCurPart_Cap = m_bCurPart_Hair = m_bCurPart_Face = m_bCurPart_Beard = m_bCurPart_Deco = m_bCurPart_Goggle = false;
			m_bCurPart_Shoulder = m_bCurPart_Chest = m_bCurPart_ChestDeco = m_bCurPart_Back = m_bCurPart_Elbow = false;
			m_bCurPart_Hands = m_bCurPart_Waist = m_bCurPart_Legs = m_bCurPart_Knee = m_bCurPart_Feet = false;
		}

		if(m_kBaseModel != null)
		{
			// Instantiate! Prefab에서 복사
			m_kCurBaseModel = Object.Instantiate(	m_kBaseModel,
												new Vector3(0.0f, 0.0f, 0.0f),
												new Quaternion(0.0f, 0.0f, 0.0f, 1.0f)) as GameObject;

			if(m_kCurBaseModel == null)
			{
				Debug.Log("** ChangeMesh: Error 기본 오브젝트 생성 실패!");
			}
			else
			{
				// The component is found by its type name string; besides the part table it holds
				// the socket fields that the weapon code in Update reads.
				m_kBasePartScr = m_kCurBaseModel.GetComponent("GModelDataSetComp") as GModelDataSetComp;
				if (m_kBasePartScr == null)
				{
					// A prefab without GModelDataSetComp is rejected and m_kBasePartScr stays
					// null, so Update skips the weapons. Because m_PreBaseObject still holds that
					// prefab, the next frame passes the change check once more and finds nothing
					// to create.
					Destroy(m_kCurBaseModel);
					m_kBaseModel = null;
					m_kCurBaseModel = null;
				}
			}
		}

		Debug.Log("** ChangeMesh: 기본 메쉬 변경 끝");
	}

	// 파트(기본 메쉬에서 파트 부분을 교체)
	void UpdatePartObject( bool bReBack , eModel_Part ePart )
	{
		// bReBack true copies the part from the target prefab over the current one, and false puts
		// back the base prefab's own part; both paths register the new copy in m_kBasePartScr so
		// the next call finds and removes it.
		Debug.Log("-- ChangeMesh: [Part] 메쉬 변경 시작");

		GameObject	SourceParts = null;
		GameObject	BasePart = null;
		GameObject	DestPart = null;
		Transform	DelTransform = null;

		// Only a swap needs the target model; restoring works from the base model alone.
		if( ( m_kBaseModel == null ) || ( bReBack && m_kTargetModel == null ) )
		{
			Debug.Log("-- ChangeMesh::Error::Base 또는 타켓 모델을 설정 하세요.");
		}
		else
		{
			// 진행
			// 기본 Mesh 컨테이너
			if (m_kBasePartScr == null)
			{
				// Returns without the closing log when no valid base copy exists, e.g. after a
				// prefab lacking GModelDataSetComp was rejected.
				return;
			}

			// Get Target Skin Mesh (only a swap needs it; restoring takes the part from the base model)
			m_kTargetPartScr = ( m_kTargetModel != null ) ? m_kTargetModel.GetComponent("GModelDataSetComp") as GModelDataSetComp : null;
			if( bReBack && m_kTargetPartScr == null)
			{
				return;
			}

			if (bReBack == false) // 원본으로 돌림
			{
				// 현재 원본 파트를 체크
				BasePart = sGetPartTransform(m_kBasePartScr, (ushort)ePart);
				// BasePart is whatever the table holds now, which after an earlier swap is that
				// swapped-in copy; an empty slot restores nothing.
				if(BasePart != null)
				{
					// The part is found by name under the current copy and removed; Destroy takes
					// effect at the end of the frame.
					DelTransform = GGameUtility.sFindTransform(m_kCurBaseModel.transform, BasePart.name,false);
					if(DelTransform != null)
						Destroy(DelTransform.gameObject);

					// 원래 베이스로 돌리기 
					GameObject NewModel = Object.Instantiate(	m_kBaseModel,
						new Vector3(0.0f, 0.0f, 0.0f),
						new Quaternion(0.0f, 0.0f, 0.0f, 1.0f)) as GameObject;
					// A temporary whole copy of the base prefab supplies an untouched part for
					// this slot and is destroyed once that part has been copied out.
					GModelDataSetComp ModelDataSetComp = NewModel.GetComponent("GModelDataSetComp") as GModelDataSetComp;

					// 파츠 얻어옴
					SourceParts = sGetPartTransform(ModelDataSetComp, (ushort)ePart);
					if(SourceParts != null)
					{
						// 얻어온 파츠 복사 인스턴스
						DestPart = Object.Instantiate(	SourceParts,
							new Vector3(0.0f, 0.0f, 0.0f),
							new Quaternion(0.0f, 0.0f, 0.0f, 1.0f)) as GameObject;


						// 중요! 메터리얼, 스키닝 메쉬를 적절히 재구성하고
						GGameUtility.sChangeSkinMesh(m_kCurBaseModel, DestPart);

						// 컨테이너 정리 
						sSetPartTransform(m_kBasePartScr, (ushort)ePart, DestPart);
						// DestPart was instantiated as its own object, not as a child of NewModel,
						// so removing the temporary model leaves it in place.
						Destroy(NewModel);
					}
				}
			}
			else
			{
				// 원본의 파츠를 얻어옴
				SourceParts = sGetPartTransform(m_kTargetPartScr, (ushort)ePart);
				// A target with no part in this slot leaves the base part as it is.
				if(SourceParts != null)
				{
					// 얻어온 파츠 복사 인스턴스
					DestPart = Object.Instantiate(	SourceParts,
						new Vector3(0.0f, 0.0f, 0.0f),
						new Quaternion(0.0f, 0.0f, 0.0f, 1.0f)) as GameObject;

					// 자식베이스 파츠 
					BasePart = sGetPartTransform(m_kBasePartScr, (ushort)ePart);
					if(BasePart != null)
					{
						// The old part is looked up before sChangeSkinMesh runs and destroyed only
						// after the table points at the new copy.
						DelTransform = GGameUtility.sFindTransform(m_kCurBaseModel.transform, BasePart.name, false);


						// 중요! 메터리얼, 스키닝 메쉬를 적절히 재구성하고
						GGameUtility.sChangeSkinMesh(m_kCurBaseModel, DestPart);

						// 컨테이너 정리 
						sSetPartTransform(m_kBasePartScr, (ushort)ePart, DestPart);
						if(DelTransform != null)
							Destroy(DelTransform.gameObject);
					}
					else
					{
						// The base model has no part in this slot to replace, so the copy is not kept.
						Destroy(DestPart);
					}
				}
			}
		}

		Debug.Log("** ChangeMesh: [Part] 메쉬 변경 끝");
	}


	/// <summary>
	/// Shared by the three weapon slots: the ref parameters are the caller's own fields, so the
	/// applied prefab and the copy are updated in place.
	/// </summary>
	void UpdateWeaponeObject(	ref GameObject kWeapon,
								ref GameObject kCurWeapon, 
								ref GameObject kCopyWeapon,
								ref GameObject kAttachSock)
	{
		// 원본 제거
		if(kCopyWeapon != null)
		{
			// The previous copy is removed first, so a null new weapon just detaches the old one.
			Destroy(kCopyWeapon);
			kCopyWeapon = null;
		}
		// The new prefab counts as applied even when no copy can be made below, so Update does not
		// retry until the field changes or the base model is rebuilt.
		kCurWeapon = kWeapon;

		if(kAttachSock == null)
			return;

		if(kCurWeapon == null)
			return;

		// 복사
		kCopyWeapon = Object.Instantiate(kCurWeapon,
										new Vector3(0.0f, 0.0f, 0.0f),
										new Quaternion(0.0f, 0.0f, 0.0f, 1.0f)) as GameObject;
		// 셋
		kCopyWeapon.transform.parent = kAttachSock.transform;
		// Setting parent keeps the world pose of the origin instance, so local position, rotation
		// and scale are reset to sit exactly on the socket.
		kCopyWeapon.transform.localPosition = Vector3.zero;
		kCopyWeapon.transform.localRotation = Quaternion.identity;
		kCopyWeapon.transform.localScale = Vector3.one;
	}

	// 테이블 설정
	public static void sSetPartTransform(GModelDataSetComp kParent, ushort ePart, GameObject kPartObj)
	{
		// Cases are cast to int and compared with the ushort argument; 0, 17 or any other value
		// matches no case and changes nothing. For a matching value, kParent must not be null.
		switch(ePart)
		{
		case (int)eModel_Part.ePart_Cap:		kParent.kPart_Cap = kPartObj;		break;
		case (int)eModel_Part.ePart_Hair:		kParent.kPart_Hair = kPartObj;		break;
		case (int)eModel_Part.ePart_Face:		kParent.kPart_Face = kPartObj;		break;
		case (int)eModel_Part.ePart_Beard:		kParent.kPart_Beard = kPartObj;		break;
		case (int)eModel_Part.ePart_FaceDeco:	kParent.kPart_FaceDeco = kPartObj;	break;
		case (int)eModel_Part.ePart_Goggle:		kParent.kPart_Goggle = kPartObj;	break;
		case (int)eModel_Part.ePart_Shoulder:	kParent.kPart_Shoulder = kPartObj;	break;
		case (int)eModel_Part.ePart_Chest:		kParent.kPart_Chest = kPartObj;		break;
		case (int)eModel_Part.ePart_ChestDeco:	kParent.kPart_ChestDeco = kPartObj;	break;
		case (int)eModel_Part.ePart_Back:		kParent.kPart_Back = kPartObj;		break;
		case (int)eModel_Part.ePart_Elbow:		kParent.kPart_Elbow = kPartObj;		break;
		case (int)eModel_Part.ePart_Hands:		kParent.kPart_Hands = kPartObj;		break;
		case (int)eModel_Part.ePart_Waist:		kParent.kPart_Waist = kPartObj;		break;
		case (int)eModel_Part.ePart_Legs:		kParent.kPart_Legs = kPartObj;		break;
		case (int)eModel_Part.ePart_Knee:		kParent.kPart_Knee = kPartObj;		break;
		case (int)eModel_Part.ePart_Feet:		kParent.kPart_Feet = kPartObj;		break;
		}
	}

	// 테이블 얻기
	public static GameObject sGetPartTransform(GModelDataSetComp kParent,ushort ePart)
	{
		GameObject kPart = null;

		// Same numbering as sSetPartTransform, e.g. 16 reads kPart_Feet; an unmatched value
		// returns the initial null, which callers treat as no part in that slot.
		switch(ePart)
		{
		case (int)eModel_Part.ePart_Cap:		kPart = kParent.kPart_Cap;		break;
		case (int)eModel_Part.ePart_Hair:		kPart = kParent.kPart_Hair;		break;
		case (int)eModel_Part.ePart_Face:		kPart = kParent.kPart_Face;		break;
		case (int)eModel_Part.ePart_Beard:		kPart = kParent.kPart_Beard;	break;
		case (int)eModel_Part.ePart_FaceDeco:	kPart = kParent.kPart_FaceDeco;	break;
		case (int)eModel_Part.ePart_Goggle:		kPart = kParent.kPart_Goggle;	break;
		case (int)eModel_Part.ePart_Shoulder:	kPart = kParent.kPart_Shoulder;	break;
		case (int)eModel_Part.ePart_Chest:		kPart = kParent.kPart_Chest;	break;
		case (int)eModel_Part.ePart_ChestDeco:	kPart = kParent.kPart_ChestDeco;break;
		case (int)eModel_Part.ePart_Back:		kPart = kParent.kPart_Back;		break;
		case (int)eModel_Part.ePart_Elbow:		kPart = kParent.kPart_Elbow;	break;
		case (int)eModel_Part.ePart_Hands:		kPart = kParent.kPart_Hands;	break;
		case (int)eModel_Part.ePart_Waist:		kPart = kParent.kPart_Waist;	break;
		case (int)eModel_Part.ePart_Legs:		kPart = kParent.kPart_Legs;		break;
		case (int)eModel_Part.ePart_Knee:		kPart = kParent.kPart_Knee;		break;
		case (int)eModel_Part.ePart_Feet:		kPart = kParent.kPart_Feet;		break;
		}
		return kPart;
	}
}
