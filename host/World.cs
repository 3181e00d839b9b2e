// What the Unity scenes of BubbleGum would hold, built for the engine stand-in: the persistent boot
// objects and, for each level the game loads, the objects its scripts look up. Art is blank
// placeholders: textures and sprites with a name only, clips with a length and the events the
// scripts' receivers expect.
using UnityEngine;

namespace BubbleGumHost
{
	/// <summary>
	/// Player hands both builders to Host: BuildBoot runs once, inside Host.Build, when the player
	/// starts, and BuildLevel becomes Host.LevelBuilder, which runs for each level that loads.
	/// </summary>
	public static class World
	{
		/// <summary>
		/// Player copies this order into Host.LevelNames, so a level's position here is the index
		/// OnLevelWasLoaded gets, e.g. "MainGame" is 5; "Boot" has no case in BuildLevel, so
		/// loading it adds no objects.
		/// </summary>
		public static readonly string[] Levels = { "Boot", "Logo", "Login", "MainMenu", "ItemShop", "MainGame", "Result", "Record", "Tot" };

		/// <summary>The akMusic entries: 0 and 1 the music, the rest the sounds the code plays by index.</summary>
		public static readonly string[] Sounds = {
			"MainMenuMusic", "GameMusic", "ClickSnd", "CheerSnd", "ResultSnd", "Nyang2Snd", "CrongSnd", "CatchBlockSnd",
			"FreeupBlockSnd", "GenBlockSnd", "GuideSnd", "LevelUpSnd", "OpenSnd", "CatchErrorSnd", "UseItemBombSnd",
			"UseItemTimeSnd", "GameOverCountSnd", "Slice02Snd", "ItemUseSnd", "RecordSnd", "ScrollSnd", "ChangeBlockSnd", "BuyItemSnd" };

		/// <summary>
		/// Name of the root boot object that carries the app, data-link, modal box, message box and
		/// 2D GUI components; the host's send command finds objects by such names.
		/// </summary>
		public const string AppObject = "GameApp";

		static Texture2D Tex(string name) { return new Texture2D { name = name }; }

		static GameObject Obj(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			// With a null parent the object stays at the root of the scene.
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		static GameObject SpriteObj(string name, GameObject parent, bool active = true)
		{
			GameObject go = Obj(name, parent);
			// Each placeholder sprite takes the object's name and a 0.6 by 0.6 box centred on the
			// object.
			go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(0.6f, 0.6f, 0f)) };
			// The active flag is set only after the renderer is added, so an object asked to be
			// inactive still has its sprite.
			go.SetActive(active);
			return go;
		}

		static AnimationClip Clip(string name, float length, WrapMode wrap, string endEvent = null)
		{
			AnimationClip c = new AnimationClip { name = name, length = length, wrapMode = wrap };
			// The event sits at time equal to length, so the named receiver is called as the clip
			// finishes.
			if (endEvent != null) c.AddEvent(new AnimationEvent { time = length, functionName = endEvent });
			return c;
		}

		/// <summary>An Animation whose first clip plays when the object becomes active.</summary>
		static Animation Anim(GameObject go, params AnimationClip[] clips)
		{
			Animation a = go.AddComponent<Animation>();
			// Each clip is registered under its own name, so scripts play it by the names passed
			// to Clip.
			foreach (AnimationClip c in clips) a.AddClip(c, c.name);
			return a;
		}

		static GameObject Sound(string name, GameObject parent, bool music)
		{
			GameObject go = Obj(name, parent);
			AudioSource a = go.AddComponent<AudioSource>();
			// Music gets a 60 second looping clip and a GMusicPlayComp; any other sound gets a
			// half-second clip played once.
			a.clip = new AudioClip { name = name, length = music ? 60f : 0.5f };
			a.loop = music;
			if (music) go.AddComponent<GMusicPlayComp>();
			return go;
		}

		/// <summary>The persistent objects of the first scene.</summary>
		public static void BuildBoot()
		{
			GameObject app = Obj(AppObject, null);
			GGame_App kApp = app.AddComponent<GGame_App>();
			GDataLinkSys kLink = app.AddComponent<GDataLinkSys>();
			app.AddComponent<GGameModalboxSys>();
			app.AddComponent<GADMessageBox>();
			app.AddComponent<G2DGUISysComp>();

			GameObject res = Obj("-ResLoadSystem", null);
			res.AddComponent<GLoadSysComp>();
			GameObject fade = SpriteObj("-Fade_Plane_Sprite", res);
			// These names must match the clip names given to the fade animation on the next line.
			kApp.m_strFadeAnimName = new[] { "Fade_Out", "Fade_Black", "Fade_In" };
			Anim(fade, Clip("Fade_Out", 0.5f, WrapMode.Once), Clip("Fade_Black", 0.5f, WrapMode.Once), Clip("Fade_In", 0.5f, WrapMode.Once));
			Renderer r = fade.GetComponent<Renderer>();
			r.material = new Material(new Shader { name = "GShader/FadePlane" });
			// The fade plane starts fully clear, with its control alpha at 0.
			r.material.SetFloat("_CtrlAlpha", 0f);
			kApp.m_kResLoadSystem = res;

			kLink.kGuiSkin = new GUISkin { name = "BubbleGumSkin" };
			kLink.akGuiTexture = new Texture[] { Tex("RecordBanner"), Tex("GameClear"), Tex("ExpGauge") };
			// Nine icons: indices 0 to 7 are the item icons, and index 8 is the empty slot.
			kLink.akItemIcon = new Texture[9];
			for (int i = 0; i < 8; ++i) kLink.akItemIcon[i] = Tex("ItemIcon_" + i);
			kLink.akItemIcon[8] = Tex("ItemIcon_Empty");
			// Empty arrays rather than null, so a loop over them runs zero times.
			kLink.akGCoinIcon = new Texture[0];
			kLink.akBlock = new GameObject[0];
			kLink.akItemGameObject = new GameObject[0];
			kLink.akMusic = new GameObject[Sounds.Length];
			// Only indices 0 and 1 (i < 2) are built as looping music, matching the two music
			// names at the head of Sounds.
			for (int i = 0; i < Sounds.Length; ++i) kLink.akMusic[i] = Sound(Sounds[i], app, i < 2);

			// As a prefab the hit effect is out of the scene; only copies made by Instantiate
			// enter it.
			GameObject eff = Host.MakePrefab(SpriteObj("HitEffect", null));
			eff.AddComponent<GEffectDataSetComp>();
			Anim(eff, Clip("HitEffect_ani", 0.5f, WrapMode.Once));
			kLink.akEffect = new[] { eff };

			// One block prefab a block type (eType_PlayA to eType_Unknow, which GenBlock also draws);
			// the die clip hands the block back to its pool.
			kLink.akCrowdBlock = new GameObject[11];
			for (int i = 0; i < 11; ++i)
			{
				// Casting the index to the block enum names each prefab by its member name, e.g.
				// index 0 gives "Block_" plus the enum's first member.
				GameObject blk = Host.MakePrefab(SpriteObj("Block_" + (GBlockManager.eBlockType)i, null));
				blk.AddComponent<GCrowdNodeComp>();
				blk.AddComponent<GBlockCrowdComp>();
				Anim(blk, Clip("Block_idle_ani", 1f, WrapMode.Loop), Clip("Block_die_ani", 0.4f, WrapMode.Once, "ReturnCrowd"));
				kLink.akCrowdBlock[i] = blk;
			}
		}

		/// <summary>Builds the objects of a level, as Application.LoadLevel would load its scene.</summary>
		public static void BuildLevel(string name)
		{
			// A name with no case here, such as "Boot", builds nothing.
			switch (name)
			{
				case "Logo":
					Obj("-LogoRes", null).AddComponent<GLogoSceneResComp>().m_kLogoBack = Tex("LogoBack");
					break;
				case "Login":
					GLoginSceneResComp kLogin = Obj("-LoginRes", null).AddComponent<GLoginSceneResComp>();
					kLogin.m_kLogoBack = Tex("LoginBack");
					// The connecting sprite is a child of the login object and starts inactive.
					kLogin.m_kConnectinSpr = SpriteObj("ConnectingSprite", kLogin.gameObject, false);
					kLogin.m_kStoreBanner = new GameObject[0];
					break;
				// These five scenes share one shape: a root object with a GLogoSceneResComp
				// holding only a back texture.
				case "MainMenu": MenuRes("-MainMenuRes", "MainMenuBack"); break;
				case "ItemShop": MenuRes("-ItemShopRes", "ItemShopBack"); break;
				case "Result": MenuRes("-ResultRes", "ResultBack"); break;
				case "Record": MenuRes("-RecordRes", "RecordBack"); break;
				case "Tot": MenuRes("-TutorialRes", "HowToPlayBack"); break;
				case "MainGame": BuildMainGame(); break;
			}
		}

		static void MenuRes(string name, string back)
		{
			Obj(name, null).AddComponent<GLogoSceneResComp>().m_kLogoBack = Tex(back);
		}

		/// <summary>A screen effect that hides itself at the end of its clip.</summary>
		static GameObject Effect(string name, GameObject parent, string endEvent = "SetUnactive", float length = 1f)
		{
			// The effect is built active and given its animation, then deactivated, so it shows
			// only when a script turns it on; the end event defaults to SetUnactive and the clip
			// to one second.
			GameObject go = SpriteObj(name, parent);
			go.AddComponent<GEffectComp>();
			Anim(go, Clip(name + "_ani", length, WrapMode.Once, endEvent));
			go.SetActive(false);
			return go;
		}

		static GameObject NumberEffect(string name, GameObject parent)
		{
			GameObject go = Effect(name, parent);
			GGameNumberEffectComp n = go.AddComponent<GGameNumberEffectComp>();
			n.m_akNumberSprite = new GameObject[12];
			// The twelve digit sprites are indexed by the characters of this string, e.g. index 10
			// gives "Num_+" and 11 "Num_,"; all start inactive under the effect.
			for (int i = 0; i < 12; ++i) n.m_akNumberSprite[i] = SpriteObj("Num_" + "0123456789+,"[i], go, false);
			n.m_fSpriteHalfHight = -0.3f;
			return go;
		}

		static void BuildMainGame()
		{
			GameObject res = Obj("-MainGameRes", null);
			GGameSceneResComp kRes = res.AddComponent<GGameSceneResComp>();
			kRes.m_kGameBack = Tex("GameBack");
			kRes.akBlock = new GameObject[0];
			kRes.akExtraBlock = new GameObject[0];
			// The rope head and rope line are single prefabs, brought into the scene only through
			// Instantiate.
			kRes.akLopeHeadBlock = new[] { Host.MakePrefab(SpriteObj("LopeHead", null)) };
			kRes.akLopeBlock = new[] { Host.MakePrefab(SpriteObj("LopeLine", null)) };
			kRes.akPocketBlock = new GameObject[11];
			// Unlike the boot block prefabs, these pocket blocks are scene objects, children of
			// the scene root, all built inactive.
			for (int i = 0; i < 11; ++i) kRes.akPocketBlock[i] = SpriteObj("Pocket_" + (GBlockManager.eBlockType)i, res, false);
			// The order is the index each effect is reached by; only the game-over effect runs for
			// two seconds and calls GoResultFrame at its end.
			kRes.akScreenEffect = new[] {
				Effect("GameOverEffect", res, "GoResultFrame", 2f),
				NumberEffect("AddScoreEffect", res),
				Effect("AddScoreCriticalEffect", res),
				NumberEffect("AddCoinCriticalEffect", res),
				NumberEffect("AddFreeItemCriticalEffect", res),
				Effect("LevelUpEffect", res),
				Effect("ComboEffect", res),
				Effect("CameraTrembleBigEffect", res),
				Effect("CameraTrembleSmallEffect", res) };

			GameObject pad = Obj("-GameCtrlTouchPad", null);
			GUITexture kPadTex = pad.AddComponent<GUITexture>();
			kPadTex.texture = Tex("TouchPad");
			// The pad's texture covers a 480 by 800 pixel area from the screen origin.
			kPadTex.pixelInset = new Rect(0, 0, 480, 800);
			GJoystick kPad = pad.AddComponent<GJoystick>();
			kPad.m_eTouchPadType = GJoystick.eJoysticType.eJoyType_TouchPad;
			kPad.IsPrintInfo = false;
			GMinePlayerCtrlComp kCtrl = pad.AddComponent<GMinePlayerCtrlComp>();
			// The player sprite, column and gauges are active children of the pad; the ice and
			// danger planes below start inactive.
			kCtrl.kMineSprite = SpriteObj("KiKi", pad);
			kCtrl.kMineSprite.AddComponent<Animator>();
			kCtrl.m_kActiveColumn = SpriteObj("ActiveColumn", pad);
			kCtrl.m_kActiveColumn.AddComponent<Animator>();
			kCtrl.m_kExoBlockGage = SpriteObj("ExoBlockGage", pad);
			kCtrl.m_kPlayTimeGage = SpriteObj("PlayTimeGage", pad);
			kCtrl.m_kTopAlertPlane = SpriteObj("TopAlertPlane", pad);
			Anim(kCtrl.m_kTopAlertPlane, Clip("Alert_Active_idle", 1f, WrapMode.Loop), Clip("Alert_Active_ani", 1f, WrapMode.Loop));
			kCtrl.m_kIcePlane = SpriteObj("IcePlane", pad, false);
			kCtrl.m_kTopDangerPlane = SpriteObj("TopDangerPlane", pad, false);
		}
	}
}
