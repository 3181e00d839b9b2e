using UnityEngine;

/// <summary>
/// Scene-wide links to shared assets, reached through ms_Inst after Awake.
/// </summary>
public class GDataLinkSys : MonoBehaviour
{
//////////////////////////////////////////////////////////////////////////
// Public Variable
// Link Object
public GameObject[]			akBlock;
public GUISkin				kGuiSkin;
public Texture[]			akGuiTexture;
public GameObject[]			akCrowdBlock;
public GameObject[]			akEffect;
public GameObject[]			akItemGameObject;
public Texture[]			akItemIcon;
public Texture[]			akGCoinIcon;
public GameObject[]			akMusic;

// akMusic 인덱스: 0, 1 are the music, 2 the click; the others used by number are left out.
public enum GUISOUND
{
	eCheerSound = 3,
	eNyang2 = 5,
	eCrong = 6,
	eGuide = 10,
	eOpen = 12,
	eSlice02 = 17,
}


//////////////////////////////////////////////////////////////////////////
// 싱글톤 처리=================================================
static GDataLinkSys ms_Instance = null;
// Game Object Instance
public static GDataLinkSys ms_Inst
{
	get
	{
		return ms_Instance;
	}
}
//=============================================================

// Awake
void Awake()
{
	// The last instance to awake wins; there is no duplicate check.
	ms_Instance = this;
}

// 시작 
void Start()
{
	RegisterEffect();
}

// Effect 등록 
public void RegisterEffect()
{
	// Only the first effect is registered, with a count of 64; akEffect must hold at least one
	// element.
	GEffectManager.ms_Inst.RegisterEffect(akEffect[0].name , akEffect[0] , 64);
}


// Gui Sound 플레이
public void PlayGuiSound(int iSel)
{
	// iSel indexes akMusic with no range check, and the object needs an AudioSource.
	akMusic[iSel].audio.Play();
}


// Volume 조절 
public void SetSoundVolume(int iSel , float fVol)
{
	akMusic[iSel].audio.volume = fVol;
}

}

// GUI 사운드: akMusic 인덱스, passed to PlayGuiSound as they are.
public class Sound_define
{
	public const int eGUISnd_DefaultCUE = 2;
	public const int eGUISnd_ItemUseCue = 18;
	public const int eGUISnd_DefaultSCROOL = 20;
	public const int eGUISnd_BuyItemCUE = 22;
}
