using UnityEngine;

/// <summary>
/// Persistent app controller: owns the current frame, drives its update and GUI only once a scene
/// change has finished, and receives string callbacks from the Android side.
/// </summary>
public class GGame_App : GBaseLoadSysComp
{
	//------------------------------------------------------------------
	// 상품 정보. 게임 설치 때 한번 결정됨.
	public eStoreType m_eStoreType = eStoreType.eStore_Free;
	/// <summary>
	/// The numeric values are not persisted here; an_SetStoreType maps lowercase store names onto
	/// these members.
	/// </summary>
	public enum eStoreType
	{
		eStore_Naver = 0,
		eStore_TStore,
		eStore_Google,
		eStore_Free,
	}

	// 업데이트 정보
	public string m_strUpdate = "### $$$$ ####";

	// 프레임 상태.
	GBaseFrame.eFrameStatus m_eFrameStatus;

	// 농장등의 각종 프레임 수행시 메인 동작 객체.
	public GBaseFrame m_kCurFrame;

	// 현재 프레임
	public GCommonDefine.eGAME_FRAME m_eCurrentFrame;
	
	// 체인지 프레임.
	GCommonDefine.eGAME_FRAME m_eChaingCurFrame;

	// 로딩 시스템.
	public GameObject m_kResLoadSystem;
	// 리소스로드 시스템
	GameObject m_kLoadSystem;
	
	// GUI 시스템
	public G2DGUISysComp m_kGUISysComp;

	// 저장만 하는 오퍼레이터.
	public GBitOperator m_kBitStatus;

	// 메인메뉴 배경
	public GMusicPlayComp m_kMainMenuMusic;
	// 각종 게임 진행 배경
	public GMusicPlayComp m_kGameMusic;
	// 칼 테스트
	public GMusicPlayComp m_kCelMusic;
	// 게임 오버 배경 음악
	public GMusicPlayComp m_kGameOver;

	//------------------------------------------------------------------
	// [app Interface] 
	public static AndroidJavaObject ms_kJavaObject;

	// [singleton] singleton pattern
	static GGame_App ms_Instance = null;
	/// <summary>
	/// Set in Awake, so it is null for any caller that runs before this object's Awake.
	/// </summary>
	public static GGame_App ms_Inst
	{
		get
		{
			return ms_Instance;
		}
	}

	void Awake ()
	{
		// [app Interface] 안드로이드 액티비티 연결.
		AndroidJavaClass kUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// Needs the Android player; every later ms_kJavaObject.Call (back button, network check)
		// depends on this reference.
		ms_kJavaObject = kUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		// [singleton] singleton pattern
		ms_Instance = this;
		// Kept alive across Application.LoadLevel so the frame state and music survive each scene
		// change.
		DontDestroyOnLoad(transform.gameObject);
		
		// 스크린 해상도 강제로 맞추기.
		Screen.SetResolution(480, 800, true);

		// 로딩 완료 처리 연결.
		GSeamlessManager.sCreateInstance();
		// The seamless loader reports completion here, which creates the next frame;
		// OnLevelWasLoaded also calls the same handler.
		GSeamlessManager.ms_Inst.Fun_Complete = new GSeamlessManager.Callback_LoadingComplete(Callback_LoadingComplete);
		
		//-------------------------------------------------------------
		// 싱글 톤 처리용
		GSaveGameData.sCreateInstance();
		GGameDataDB.sCreateInstance();
		
		// 인포 메시지 화면.
		GInfoStringBox.sCreateInstance();
		
		// 각종 시스템.
		GSaveGameData.sCreateInstance();
		GGamePlaySystem.sCreateInstance();
		GInput.sCreateInstance();
		GBlockManager.sCreateInstance();
		GProcessTimeWorkSys.sCreateInstance();
		
		GGamePlaySystem.sCreateInstance();
		GBlockPocket.sCreateInstance();

		// 각종 매니저
		GEffectManager.sCreateInstance();
		GObjectTransform.sCreateInstance();

		// 인벤토리
		GInventory.sCreateInstance();
		GApplyGameItem.sCreateInstance();

		// [levelup] 레벨업 정보
		GPlayerLevelMgr.sCreateInstance();

		// 각종 옵션 체크용.
		m_kBitStatus = new GBitOperator();



		// 로컬 라이징 정보.
		GLocalLangMgr.sCreateInstance();
		
		// 인코딩 된 게임 데이터 로딩.
		GSaveGameData.ms_Inst.GenSaveGameData();
	}
	
	// Use this for initialization
	void Start ()
	{
		// [2D-UI]
		GInfoStringBox.ms_Inst.SetGUIStyleAndBeep(
							GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("SysInfoStr"),
							GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("SysInfoStrShadow"),
							null);
		
		// Rectangle in the fixed 480x800 screen set in Awake: full width, 160 high, starting 200
		// down.
		GInfoStringBox.ms_Inst.m_strInfoRC.Set(0, 200, 480, 160);


		// 페이드 플레인.
		m_kFadePlane = GGameUtility.sFindTransform(m_kResLoadSystem.transform, "-Fade_Plane_Sprite", false).gameObject;
		// sFindTransform's result is dereferenced with .gameObject before this check runs.
		if( m_kFadePlane == null)
		{
			Debug.Log("<game>Error::Not FadeCube");
		}

		// [크라우드 생성]
		CreateCrowdModel();

		//[배경 음악 생성.]
		m_kMainMenuMusic = GDataLinkSys.ms_Inst.akMusic[0].GetComponent("GMusicPlayComp") as GMusicPlayComp;	//메인 메뉴 배경 음악
		// Index 0 is the menu track and 1 the in-game track; akMusic needs at least two entries.
		m_kGameMusic = GDataLinkSys.ms_Inst.akMusic[1].GetComponent("GMusicPlayComp") as GMusicPlayComp;	//게임 플레이 배경 음악

		// [loding 최초 Logo 프레임을 시작한다.]
		StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_Logo, "Logo", "");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Input and frame updates run only in eStatus_ChangeEnd, so nothing is updated while a
		// level is loading.
		switch(m_eFrameStatus)
		{
		case GBaseFrame.eFrameStatus.eStatus_ChangeEnd:
			
			// Escape is Unity's mapping of the Android back key, so the editor and device share
			// one path.
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				// [ReBack Button] 스탠드 얼론 테스트 용도로 ReBack 처리를 유니티 엔진으로 올려 놓는다. 
				PressReBackButton();
			}
			// 기본 프레임 돌리기.
			if(m_kCurFrame != null) m_kCurFrame.vUpdate();
			break;
		}
	}

	void OnGUI()
	{
		GUI.depth = 0;
		// 화면 이펙트.
		CalFadeColor();
		GUI.color = m_kFadeColor;

		switch(m_eFrameStatus)
		{
		case GBaseFrame.eFrameStatus.eStatus_ChangeEnd:
			// 기본 프레임 돌리기.
			if(m_kCurFrame != null) m_kCurFrame.vOnGUI();
			break;
		}


		// Drawn after the frame's GUI, so info messages stay on top, even during loading.
		GInfoStringBox.ms_Inst.OnGUI();

	}
	
	void OnLevelWasLoaded(int level)
	{
		Callback_LoadingComplete();
	}
	
	/*
	 * eGAME_FRAME를 이용하여 프레임 스테이터스를 변환한다.
	 */
	protected override void vSetChangeCurrentFrame(int iCurFrame, string strMapName)
	{
		// 1. 로드 상태를 걸고.
		m_eFrameStatus = GBaseFrame.eFrameStatus.eStatus_ChangeStart;
		
		// 2. 다음 수행할 프레임 상태를 잡는다.
		m_eChaingCurFrame = (GCommonDefine.eGAME_FRAME)iCurFrame;
		// Loads the scene; the new frame is created only later, in Callback_LoadingComplete.
		Application.LoadLevel(strMapName);
	}
	
	
	/*
	 * 프레임의 변화를 처리하는 부분.
	*/
	void ChangeFrame(GCommonDefine.eGAME_FRAME eNewFrm)
	{
		
		// 현재 프레임이 있다면 삭제 처리.
		if( m_kCurFrame != null)
		{
			// The old frame is released before the new one exists, so two frames never run at
			// once.
			m_kCurFrame.vRelease();
			m_kCurFrame = null;
		}

		// 다음 수행 프레임을 객체를 생성한다.
		switch(eNewFrm)
		{
		// 로고.
		case GCommonDefine.eGAME_FRAME.eFrm_Logo:
			m_kCurFrame = new GLogoFrame();
			break;
			
		// 로그인
		case GCommonDefine.eGAME_FRAME.eFrm_Login:
			m_kCurFrame = new GLoginFrame();
			break;
			
		// 메인 메뉴
		case GCommonDefine.eGAME_FRAME.eFrm_MainMenu:
			m_kCurFrame = new GMainMenuFrame();
			break;

		// 아이템상점
		case GCommonDefine.eGAME_FRAME.eFrm_ItemShop:
			m_kCurFrame = new GItemShopFrame();
			break;
		
		// 인게임
		case GCommonDefine.eGAME_FRAME.eFrm_Game:
			m_kCurFrame = new GMainGameFrame();
			break;
		
		// 최종 결과.
		case GCommonDefine.eGAME_FRAME.eFrm_Result:
			m_kCurFrame = new GResultFrame();
			break;
			
		// 기록 화면.
		case GCommonDefine.eGAME_FRAME.eFrm_Record:
			m_kCurFrame = new GRecordFrame();
			break;

		case GCommonDefine.eGAME_FRAME.eFrm_Tutorial:
			m_kCurFrame = new GTutorialFrame();
			break;
		}
		
		// 다음 프레임을 초기화 한다.
		if(m_kCurFrame != null)
		{
			// A frame id with no case (such as eFrm_None) leaves m_kCurFrame null, yet the status
			// still becomes ChangeEnd.
			m_kCurFrame.vInitialization();
		}
		
		// 최종 현재 프레임 상태.
		m_eFrameStatus = GBaseFrame.eFrameStatus.eStatus_ChangeEnd;
	}
	
	/*
	로딩이 완료 되었다.
	*/
	public void Callback_LoadingComplete()
	{
		//. 프레임을 변경한다.
		ChangeFrame(m_eChaingCurFrame);
		m_eCurrentFrame = m_eChaingCurFrame;
		// Cleared so a repeated completion callback builds no second copy of the same frame.
		m_eChaingCurFrame = GCommonDefine.eGAME_FRAME.eFrm_None;
		
		// 페이드 인
		switch(m_eCurrentFrame)
		{
			// [bgm] =================================================================================
		case GCommonDefine.eGAME_FRAME.eFrm_Login:
		case GCommonDefine.eGAME_FRAME.eFrm_MainMenu:
			// Menu music keeps playing from Login into MainMenu without restarting.
			if(m_kMainMenuMusic.IsPlayMusic() == false)
				m_kMainMenuMusic.PlayMusic();
			
			break;
		}
		
		// Every finished load fades in, whatever the frame.
		SetFade(eFadeSeq.eFadeSeq_In);
	}
	
	/*
	 * [CrowdSystem]
	 */
	public void CreateCrowdModel()
	{
		GCrowdSystem.sCreateInstance(GDataLinkSys.ms_Inst.akCrowdBlock.Length);
		GCrowdSystem.ms_Inst.SetSceneLoadDestroy(false);
		
		for (int i = 0;i < GDataLinkSys.ms_Inst.akCrowdBlock.Length;++i)
		{
			// Each crowd is created with the same fixed value 65; SetSceneLoadDestroy(false) is
			// called first so the crowds outlive scene loads.
			GCrowdSystem.ms_Inst.CreateCrowd(i, GDataLinkSys.ms_Inst.akCrowdBlock[i], null, 65);
		}
	}
	
	/*
	 * 멈추기
	 */
	public void AllStopMusic()
	{
		m_kGameMusic.NowStopMusic();
	}

	/*
	 * Free (super non act)용
	 */
	public bool IsFreeMode()
	{
		// Also true when an_SetStoreType was never called, since Free is the default.
		return (m_eStoreType == eStoreType.eStore_Free);
	}

	/*
	 * updown version
	 */
	public void an_SetUpdateString(string strValue)
	{
		m_strUpdate = strValue;
	}

	public void an_SetStoreType(string strValue)
	{
		// Matching ignores case; unknown names leave the current store type unchanged.
		string strLower = strValue.ToLower();

		switch(strLower)
		{
		case "naver":	m_eStoreType = eStoreType.eStore_Naver; break;
		case "tstore":	m_eStoreType = eStoreType.eStore_TStore; break;
		case "google":	m_eStoreType = eStoreType.eStore_Google; break;
		case "free":	m_eStoreType = eStoreType.eStore_Free; break;
		}
	}
	/*--------------------------------------------------------------------------------------\
	| 자바와 연동되는 함수들.
	\--------------------------------------------------------------------------------------*/
	
	public void PressReBackButton()
	{
		// The back key only asks Java to confirm; the resulting action runs in ProcessRebackWork
		// when Java calls back. Arg 0 means quit and 1 means return to the menu.
		switch (m_eCurrentFrame)
		{
		case GCommonDefine.eGAME_FRAME.eFrm_Login:
		case GCommonDefine.eGAME_FRAME.eFrm_MainMenu:
			
			// 타이틀과 메인메뉴에서 ReBack 버튼은 나가기 버튼.
			// android 로만 적용
			ms_kJavaObject.Call( "ProcessReback", new object[]{ 0 });
			
			break;
			
		case GCommonDefine.eGAME_FRAME.eFrm_Result:
		case GCommonDefine.eGAME_FRAME.eFrm_Record:
		case GCommonDefine.eGAME_FRAME.eFrm_Tutorial:
			
			// While a modal box is open, back is swallowed so the box handles the input.
			if (GGameModalboxSys.ms_Inst.m_IsOpen == true)
			{
				// 모달박스가 열림
				return;
			}
			
			// 결과창, 기록, 튜토리얼에서 ReBack 버튼은 메인으로.
			// android 로만 적용
			ms_kJavaObject.Call( "ProcessReback", new object[]{ 1 });
			
			break;
			
		case GCommonDefine.eGAME_FRAME.eFrm_ItemShop:
			
			if (GGameModalboxSys.ms_Inst.m_IsOpen == true)
			{
				// 모달박스가 열림
				return;
			}
			
			// item shop은 일단 아이템 얻는 방식으로.. 나머지는 Exit..
			if(m_kBitStatus.IsSetBit(GBitOperator.eBitOP.BIT_01) == true)
			{
				// BIT_01 is set by StartNewGame: back from the shop then starts the game, and the
				// flag is cleared so this happens once.
				m_kBitStatus.ClearBit(GBitOperator.eBitOP.BIT_01);
				m_kMainMenuMusic.NowStopMusic();
				StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_Game, "MainGame", "");
				
				return;
			}
			
			// android 로만 적용
			ms_kJavaObject.Call( "ProcessReback", new object[]{ 1 });
			
			break;
			
		case GCommonDefine.eGAME_FRAME.eFrm_Game:
			
			if (GGameModalboxSys.ms_Inst.m_IsOpen == true)
			{
				// 모달박스가 열림
				return;
			}
			
			// Back is honoured only while eGameEndType is eGameEnd_None; later the key is ignored here.
			if(GGamePlaySystem.ms_Inst.eGameEndType == GGamePlaySystem.GameEndType.eGameEnd_None)
			{
				// 시간 흐르게 하고,
				SetGameTime("0");
				
				// 시간 측정 중단.
				ms_Inst.SetActivePlaytime("false");
				
				// android 로만 적용
				ms_kJavaObject.Call( "ProcessReback", new object[]{ 1 });
			}
			break;
		}
	}
	
	/// <summary>
	/// Called from Java with the user's choice after PressReBackButton.
	/// </summary>
	public void ProcessRebackWork(string strArg)
	{
		// 각 프레임별 ReBack 처리 결과
		switch (m_eCurrentFrame)
		{
		case GCommonDefine.eGAME_FRAME.eFrm_Login:	// 로그인
		case GCommonDefine.eGAME_FRAME.eFrm_MainMenu:	// 메인
			
			// Quits from Login and MainMenu, matching the argument 0 sent for those frames.
			Application.Quit();
			
			break;
			
		case GCommonDefine.eGAME_FRAME.eFrm_Result:
		case GCommonDefine.eGAME_FRAME.eFrm_Record:
		case GCommonDefine.eGAME_FRAME.eFrm_ItemShop:
		case GCommonDefine.eGAME_FRAME.eFrm_Tutorial:
			
			StartLoadding( (int)GCommonDefine.eGAME_FRAME.eFrm_MainMenu, "MainMenu", "");
			break;
			
		case GCommonDefine.eGAME_FRAME.eFrm_Game:
			// 시간 멈추게 하고,
			SetGameTime("1");
			// 음악 멈추고,
			AllStopMusic();
			
			// 메인메뉴로 이동.
			
			StartLoadding( (int)GCommonDefine.eGAME_FRAME.eFrm_MainMenu, "MainMenu", "");
			// In-game the scale is set to 1 before loading, so the menu does not start paused.
			break;
		}
	}
	
	// 클라이언트를 나갑니다.
	public void ProcessExitGame(string strArg)
	{
		Application.Quit();
	}
	
	public void SetGameTime(string strArg)
	{
		// 게임 대기모드란
		// Time.timeScale = 0f; 로 조정하는것
		// android 로만 적용
		Time.timeScale = float.Parse(strArg);
	}
	
	public void SetSystemLogin(string strLogin)
	{
		// bool.Parse accepts only "true" or "false", ignoring case; anything else throws.
		GSaveGameData.ms_Inst.m_bSysLogin = bool.Parse(strLogin);
	}
	
	public void LoadCloudSaveData(string strData)
	{
		GSaveGameData.ms_Inst.LoadCloudData(strData);
	}
	
	// 연결활성화가 변경되면 멈추고 변경하몀 멈추어본다.
	public void SetActivePlaytime(string strActive)
	{
		if (bool.Parse(strActive))
		{
			GGamePlaySystem.ms_Inst.m_kPlayDateTime.Start();
		}
		else
		{
			GGamePlaySystem.ms_Inst.m_kPlayDateTime.Stop();
		}
	}
	
	// 네트워크 체크 프로세스
	public bool CheckActiveNetwork()
	{
		// The result arrives asynchronously through SetNetworkStatus, so the return value here is
		// always false; read IsActiveNetwork instead.
		ms_kJavaObject.Call( "CheckActiveNetwork" );
		// android 로만 적용
		
		return false;
		
	}
	
	// 네트워크 상태 설정해 주기
	public void SetNetworkStatus(string strArg)
	{
		if (bool.Parse(strArg) == true)
		{
			// BIT_02 holds the latest network state pushed from Java.
			GGame_App.ms_Inst.m_kBitStatus.SetBit(GBitOperator.eBitOP.BIT_02);
		}
		else
		{
			GGame_App.ms_Inst.m_kBitStatus.ClearBit(GBitOperator.eBitOP.BIT_02);
		}
	}
	
	// 네트워크 활성화 유무 값 변경 감지 - (adView 에서 사용))
	public bool IsActiveNetwork()
	{
		// 네트워크 연결이 비 활성화 일 경우엔 광고 정지
		return GGame_App.ms_Inst.m_kBitStatus.IsSetBit(GBitOperator.eBitOP.BIT_02);
	}
	
	public void StartNewGame(string strArg)
	{
		GGamePlaySystem.ms_Inst.SetGameStartType(GGamePlaySystem.GameStartType.eNewGame);
		GGameModalboxSys.ms_Inst.CloseModalBox();
		
		// 메인 로딩에서 바로 로딩 을 발동시키기 위해 비트 플래그를 켜 놓음.
		GGame_App.ms_Inst.m_kBitStatus.SetBit(GBitOperator.eBitOP.BIT_01);
		
		// 상점 나왔다가 바로 로딩 시작
		GGame_App.ms_Inst.StartLoadding( (int)GCommonDefine.eGAME_FRAME.eFrm_ItemShop, "ItemShop", "");
	}
	
	public void SetLanguage(string strArg)
	{
		GLocalLangMgr.ms_Inst.SetLanguage(strArg);
	}
}
