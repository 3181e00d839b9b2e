// The framework's jobs for a caller: each test builds the objects and the caller's own subclasses
// and states, then checks what the framework computes.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Node = GAnimNodeBlendByBase.eAniCrsType;
using Rtt = GBaseModelObject.eObjRtt;
using Ai = GProcessAi.eProcessAI;
using Att = GProcessAi.eAttackType;

/// <summary>The caller's tree: a town list of idle, walk, a directional run and a gun.</summary>
public class CallerAnimTree : GAnimtreeComp
{
	/// <summary>
	/// The town list's children come in order idle 0, walk 1, run 2, gun 3, and the tests select
	/// them by these indexes; Aim and Shot go on animation layer 1, and the result is that of the
	/// last add.
	/// </summary>
	public override bool vCreateAnimTreeSystem()
	{
		GAnimTreeSystem t = m_kAnimTree = new GAnimTreeSystem();
		t.Create(gameObject, animation, m_kSkeletone, m_kRootMotionSkeletone);
		t.AddAnimNodeToParentAnimNode("root", m_kInTownCharStatusNode = (GAnimNodeBlendList)t.CreateAnimNodeNode("town", Node.eCrs_AnimList));
		t.AddAnimCilpToParentAnimNode("town", "idle", "Idle", 0, WrapMode.Loop);
		t.AddAnimCilpToParentAnimNode("town", "walk", "Walk", 0, WrapMode.Loop);
		t.AddAnimNodeToParentAnimNode("town", m_kInTownRunDirNode = (GAnimNodeBlendDirectional)t.CreateAnimNodeNode("run", Node.eCrs_AnimDirectional));
		foreach (string s in new[] { "Fwd", "Back", "Left", "Right" }) t.AddAnimCilpToParentAnimNode("run", s, s, 0, WrapMode.Loop);
		m_akWeaponStatus = new[] { (GAnimWeaponStatus)t.CreateAnimNodeNode("gun", Node.eCrs_AnimWeaponStatus) };
		m_akWeaponStatus[0].AddChild(GAnimWeaponStatus.eStatusType.eStatus_Aim, "Aim", 1, WrapMode.Loop);
		m_akWeaponStatus[0].AddChild(GAnimWeaponStatus.eStatusType.eStatus_Shot, "Shot", 1, WrapMode.Once);
		return t.AddAnimNodeToParentAnimNode("town", m_akWeaponStatus[0]);
	}
}

public class CallerObjectManager : GBaseObjectManager
{
	/// <summary>
	/// Create runs in the constructor so the manager is usable at once; Close releases it, which
	/// the tests check clears IsCreate on every model still held.
	/// </summary>
	public CallerObjectManager() { Create(); }
	public void Close() { Release(); }
}

public class CallerMine : GPlayerModelObject
{
	/// <summary>
	/// Marks the model as the caller's own, which DeleteAllPlayerList(false) keeps.
	/// </summary>
	public CallerMine() { m_eRTT = Rtt.Obj_Rtt_Mine; }
}

public class CallerState : GStateMachineAI.GStateNode
{
	List<string> m_kLog;
	public CallerState(string strName, List<string> kLog) { m_kName = strName; m_kLog = kLog; }
	/// <summary>
	/// Each callback logs its own line with the state's name (and, on begin, the goto name), so a
	/// test can assert the order of calls.
	/// </summary>
	public override void vBeginState() { m_kLog.Add("begin " + m_kName + " " + m_kGotoName); }
	public override void vEndState() { m_kLog.Add("end " + m_kName); }
	public override void vUpdate() { m_kLog.Add("update " + m_kName); }
}

public class CallerBulletMgr : GBaseWeaponBuletMGR
{
	public CallerObjectManager m_kObjects;
	public List<GPlayerModelObject> m_kDamaged = new List<GPlayerModelObject>();
	/// <summary>
	/// Counts the free direction keys; the tests expect 300 while no bullet is in flight.
	/// </summary>
	public int FreeSlots { get { return m_kDirLicenseKey.GetCount(); } }
	/// <summary>
	/// Resolves a target key and type through the caller's object manager.
	/// </summary>
	protected override GPlayerModelObject vGetPlayerObject(int uiKey, Rtt eRtt) { return m_kObjects.GetObject(uiKey, eRtt); }
	/// <summary>
	/// Records every model damaged and reports the damage as handled.
	/// </summary>
	protected override bool vProcessShotDamage(GDirectBulletNode kBullet, GPlayerModelObject kAttack, GPlayerModelObject kDamage)
	{ m_kDamaged.Add(kDamage); return true; }
}

static class Fw
{
	public static void Steps(int n) { for (int i = 0; i < n; ++i) Host.Step(); }

	public static Animation Anim(GameObject go, float fLength, params string[] astrClip)
	{
		Animation a = go.AddComponent<Animation>();
		// Every clip gets the same length.
		foreach (string s in astrClip) a.AddClip(new AnimationClip { length = fLength }, s);
		return a;
	}

	public static GameObject Child(GameObject parent, string strName)
	{
		GameObject go = new GameObject(strName);
		// Setting the parent keeps the world position, so a new child starts at the world origin
		// whatever its parent's place.
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>An object with a collider box that rays can hit.</summary>
	public static GameObject Box(string strName, Vector3 kPos, Vector3 kSize)
	{
		GameObject go = new GameObject(strName);
		go.transform.position = kPos;
		// Without a box from SetColliderBox a collider here is never hit by a ray.
		Host.SetColliderBox(go.AddComponent<Collider>(), kSize);
		return go;
	}

	/// <summary>The main camera, with the mouse at the middle of the screen.</summary>
	public static Camera Cam(Vector3 kPos, Quaternion kRot)
	{
		Camera kCam = new GameObject("Cam").AddComponent<Camera>();
		kCam.tag = "MainCamera";
		kCam.transform.position = kPos;
		kCam.transform.rotation = kRot;
		// Integer halves of the screen put the mouse at the middle, so a ray from it runs along
		// the camera's forward.
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		return kCam;
	}

	public static CallerAnimTree Hero()
	{
		GameObject go = new GameObject("Hero");
		// Every clip is 1 s long; the tree is built at once instead of waiting for the component
		// to start.
		Anim(go, 1f, "Idle", "Walk", "Fwd", "Back", "Left", "Right", "Aim", "Shot");
		go.AddComponent<CharacterController>();
		CallerAnimTree kComp = go.AddComponent<CallerAnimTree>();
		kComp.vCreateAnimTreeSystem();
		return kComp;
	}

	/// <summary>A gunner (NPC 5) whose "ShotSocket" fires the main weapon at 30 units a second
	/// when its GGameEffectComp starts "Flash"; the blast lasts 0.5 s.</summary>
	public static GGameEffectComp Gunner(CallerObjectManager kObjects, out GNpcModelObject kShooter, out CallerBulletMgr kBullets)
	{
		GEffectManager.sCreateInstance();
		GObjectTransform.sCreateInstance();
		GameObject go = new GameObject("Gunner");
		// The socket sits 1 above the gunner, so shots leave from (0,1,0).
		Child(go, "ShotSocket").transform.localPosition = new Vector3(0, 1, 0);
		GPlayerModelObject kModel = kShooter = new GNpcModelObject();
		// The shooter is kept under key 5 and its own type.
		kObjects.InsertPlayerObject(ref kModel, 5, kModel.eRTT);
		go.AddComponent<GPlayerObjectComp>().m_kPlayerModelClass = kShooter;
		GWeaponDataSetComp kData = new GameObject("AK").AddComponent<GWeaponDataSetComp>();
		kData.m_kBulletEffect = Host.MakePrefab(new GameObject("Tracer"));
		kData.m_akBlastEffect = new[] { Host.MakePrefab(new GameObject("Spark")) };
		Anim(kData.m_akBlastEffect[0], 0.5f, "Spark");
		kShooter.m_kMainWeaponData.m_kWeaponDataComp = kData;
		kShooter.m_kMainWeaponData.m_fBulletSpeed = 30f;
		// The tests later read the tracer and blast objects from m_kActiveWeapon, the main weapon
		// made active here.
		kObjects.SetWeaponItemEffect(kShooter, ref kShooter.m_kMainWeaponData);
		kShooter.SetActiveWeapon(GWeapon.eWeaponParts.eWPPart_Main);
		GameObject kFlash = Host.MakePrefab(new GameObject("Flash"));
		kFlash.AddComponent<GEffectDataSetComp>().m_SocketName = "ShotSocket";
		// Two instances of the flash effect are pooled.
		GEffectManager.ms_Inst.RegisterEffect("Flash", kFlash, 2);
		kBullets = new CallerBulletMgr { m_kObjects = kObjects };
		kBullets.vCreate();
		// Shot events of effects go to the bullet manager; without this hook a started effect
		// fires nothing.
		GEffectManager.ms_Inst.m_CallbackShotEvent = kBullets.Shooting;
		// The component sits on a Gun child, below the root that holds the sockets.
		return Child(go, "Gun").AddComponent<GGameEffectComp>();
	}
}

[Collection("Player")]
public class FrameworkTests
{
	[Fact]
	public void BlendTreeCrossFadesTheChosenClipAndWeighsTheDirections()
	{
		Host.Reset();
		CallerAnimTree kComp = Fw.Hero();
		GAnimTreeSystem kTree = kComp.m_kAnimTree;
		Animation kAnim = kComp.animation;
		((GAnimNodeClip)kComp.m_kInTownCharStatusNode.GetChild(1)).m_fAniSpeed = 1.5f;
		kTree.ActiveChildIndex(kComp.m_kInTownCharStatusNode, 1, 0.2f);
		AnimationState kWalk = kAnim["Walk"];
		Assert.True(kWalk.enabled);
		Assert.Equal(WrapMode.Loop, kWalk.wrapMode);
		Assert.Equal(1.5f, kWalk.speed);
		Fw.Steps(3);
		// A 0.2 s crossfade after 3 frames of 1/30 s, that is 0.1 s, is half done.
		Assert.Equal(0.5f, kWalk.weight, 3);

		// Running forward-right at 45 degrees: forward takes cos 45, right the rest.
		kTree.kMoveDir = Quaternion.Euler(0, 45, 0) * Vector3.forward;
		// A fade time of 0 stops Walk at once.
		kTree.ActiveChildIndex(kComp.m_kInTownCharStatusNode, 2, 0f);
		Assert.False(kAnim.IsPlaying("Walk"));
		// Update hands kMoveDir to the directional node; the ten frames then let the weights
		// settle.
		kTree.Update();
		Fw.Steps(10);
		Assert.Equal(0.707f, kAnim["Fwd"].weight, 3);
		Assert.Equal(0.293f, kAnim["Right"].weight, 3);
		// Back and Left get nothing, so the four weights sum to 1.
		Assert.Equal(0f, kAnim["Back"].weight + kAnim["Left"].weight);

		// The gun starts on its first clip; the shot plays once on the gun's layer.
		kTree.ActiveChildIndex(kComp.m_kInTownCharStatusNode, 3, 0f);
		Assert.True(kAnim.IsPlaying("Aim"));
		// The shot fades in over 0.1 s; 4 frames make 0.133 s, by which time Aim has gone.
		kTree.ActiveChildIndex(kComp.m_akWeaponStatus[0], (int)GAnimWeaponStatus.eStatusType.eStatus_Shot, 0.1f);
		Assert.Equal(1, kAnim["Shot"].layer);
		Assert.Equal(WrapMode.Once, kAnim["Shot"].wrapMode);
		Fw.Steps(4);
		Assert.False(kAnim.IsPlaying("Aim"));
		Assert.True(kAnim.IsPlaying("Shot"));
	}

	[Fact]
	public void ObjectManagerKeepsModelsByKeyAndTheSettersChangeThem()
	{
		Host.Reset();
		GObjectTransform.sCreateInstance();
		CallerObjectManager kMgr = new CallerObjectManager();
		GPlayerModelObject kHero = new GPlayerModelObject(), kOrc = new GNpcModelObject();
		kMgr.InsertPlayerObject(ref kHero, 3, kHero.eRTT);
		// Player and NPC both use key 3 and are kept apart by their type.
		kMgr.InsertPlayerObject(ref kOrc, 3, kOrc.eRTT);
		Assert.Same(kHero, kMgr.GetObject(3, Rtt.Obj_Rtt_Player));
		Assert.Same(kOrc, kMgr.GetObject(3, Rtt.Obj_Rtt_Npc));
		Assert.True(kHero.IsCreate && kHero.iUserKey == 3);

		CallerAnimTree kComp = Fw.Hero();
		// Places the object and picks up its CharacterController.
		Assert.True(kMgr.SetupModelData(kHero, kComp.gameObject, new Vector3(1, 0, 2), Quaternion.identity, Vector3.one));
		Assert.Equal(new Vector3(1, 0, 2), kComp.transform.position);
		Assert.NotNull(kHero.m_kCharCtrller);
		kHero.SetHP(80f, 200f);
		kHero.IncCurrentHP(-30f);
		// HP 80 of 200, less 30, is 50, and 50 / 200 = 0.25.
		Assert.Equal(0.25f, kHero.m_fHPRate, 5);
		kHero.IncCurrentHP(500f);
		// Healing stops at the maximum of 200.
		Assert.Equal(200f, kHero.m_fCurHP);
		kHero.m_kAnimTreeComp = kComp;
		kHero.m_iAniState_Walk = 1;
		kHero.SetCharWalking();
		Assert.Equal(GObjDefine.eCharStatus.eCS_Walk, kHero.eCharStatus);
		// The walk state index 1 is the town list's walk child, so Walk plays.
		Assert.True(kComp.animation.IsPlaying("Walk"));
		kHero.SetupStop();
		Assert.Equal(GObjDefine.eCharStatus.eCS_Stop, kHero.eCharStatus);

		kMgr.DeleteObject(kHero);
		Assert.Null(kMgr.GetObject(3, Rtt.Obj_Rtt_Player));
		// Deleting a model drops it from its key and clears IsCreate.
		Assert.False(kHero.IsCreate);
		kMgr.Close();
		Assert.False(kOrc.IsCreate);
	}

	[Fact]
	public void ObjectManagerKeepsMineWhenTheOthersGoAndAMissingModelIsNoModel()
	{
		Host.Reset();
		GResourceManager.sCreateInstance();
		CallerObjectManager kMgr = new CallerObjectManager();
		GPlayerModelObject kMine = new CallerMine(), kHero = new GPlayerModelObject();
		kMgr.InsertPlayerObject(ref kMine, 1, kMine.eRTT);
		kMgr.InsertPlayerObject(ref kHero, 2, kHero.eRTT);
		// false keeps the caller's own model and drops all others.
		kMgr.DeleteAllPlayerList(false);
		Assert.Same(kMine, kMgr.GetObject(1, Rtt.Obj_Rtt_Mine));
		Assert.Null(kMgr.GetObject(2, Rtt.Obj_Rtt_Player));
		// A resource that does not exist gives no model.
		Assert.False(kMgr.SetupModelData(kHero, Vector3.zero, Quaternion.identity, Vector3.one, "Chars/", "Ghost"));
		GResourceManager.sRelease();
	}

	[Fact]
	public void StatesRunByNameAndTheAttackDecisionGoesByDistance()
	{
		Host.Reset();
		GNpcModelObject kOrc = new GNpcModelObject();
		kOrc.vCreate();
		List<string> kLog = new List<string>();
		kOrc.m_kAiStateAi.AddState(new CallerState("Patrol", kLog));
		kOrc.m_kAiStateAi.AddState(new CallerState("Chase", kLog));
		kOrc.ChangeAiState("Patrol", "walk");
		kOrc.m_kAiStateAi.Update();
		kOrc.ChangeAiState("Chase", "run");
		kOrc.m_kAiStateAi.Update();
		// Changing state ends the old one before the new one begins, and each Update runs only the
		// current state.
		Assert.Equal(new[] { "begin Patrol walk", "update Patrol", "end Patrol", "begin Chase run", "update Chase" }, kLog);
		Assert.Equal("Chase", kOrc.m_kAiStateAi.GetCurrentAIName());
		// Names are unique: a second "Chase" is refused, and a jump to an unknown state fails.
		Assert.False(kOrc.m_kAiStateAi.AddState(new CallerState("Chase", kLog)));
		Assert.False(kOrc.m_kAiStateAi.GotoState("Fly", "up"));
		Assert.True(kOrc.m_kAiStateAi.CheckCurState("Chase"));

		GameObject go = new GameObject("Orc");
		kOrc.SetupObject(go.transform);
		kOrc.m_kCharCtrller = go.AddComponent<CharacterController>();
		// With no target the decision is to idle.
		Assert.Equal(Ai.eAI_IDLE, GProcessAi.sProcEnemyAttackDecision(kOrc, Att.eAtt_Short));
		// Reach: own radius 0.5 + short distance 1 + the target's radius 2.
		GameObject kFoe = new GameObject("Foe");
		GPlayerModelObject kFoeModel = new GPlayerModelObject();
		(kFoeModel.m_kCharCtrller = kFoe.AddComponent<CharacterController>()).radius = 2f;
		kFoe.AddComponent<GPlayerObjectComp>().m_kPlayerModelClass = kFoeModel;
		kOrc.SetTargetObject(kFoe);
		kFoe.transform.position = new Vector3(0, 0, 3.4f);
		// 3.4 lies within the 3.5 reach.
		Assert.Equal(Ai.eAI_ShortAttack, GProcessAi.sProcEnemyAttackDecision(kOrc, Att.eAtt_Short));
		kFoe.transform.position = new Vector3(0, 0, 3.6f);
		// 3.6 is past the reach, so a short-range fighter follows the target.
		Assert.Equal(Ai.eAI_Trace, GProcessAi.sProcEnemyAttackDecision(kOrc, Att.eAtt_Short));
		// A fighter with a long attack uses it at the same distance instead.
		Assert.Equal(Ai.eAI_LongAttack, GProcessAi.sProcEnemyAttackDecision(kOrc, Att.eAtt_Short_Long));
	}

	[Fact]
	public void SettersOfAModelWithoutAnAnimTreeOnlySetItsStatus()
	{
		Host.Reset();
		GPlayerModelObject kHero = new GPlayerModelObject();
		kHero.SetCharAttack(true);
		// true selects the long attack.
		Assert.Equal(GObjDefine.eCharStatus.eCS_LongAttack, kHero.eCharStatus);
		kHero.SetCharRunning();
		Assert.Equal(GObjDefine.eCharStatus.eCS_Run, kHero.eCharStatus);
		kHero.SetCharSkill(2);
		Assert.True(kHero.m_bUseSkill && kHero.m_iSkillNumber == 2);
	}

	[Fact]
	public void NavAgentGoesToTheDestinationAndReportsArrival()
	{
		Host.Reset();
		GameObject go = new GameObject("Walker");
		NavMeshAgent kAgent = go.AddComponent<NavMeshAgent>();
		// The agent starts disabled, and creating the system below turns it on.
		kAgent.enabled = false;
		GPlayerModelObject kWalker = new GPlayerModelObject();
		kWalker.SetupObject(go.transform);
		Assert.True(kWalker.CreateNavAgentSys());
		GNavAgentSys kNav = kWalker.m_kNavSys;
		Assert.True(kAgent.enabled);
		Assert.True(kNav.CalMovePosition(4f, 0f, 3f));
		// The path goes straight from the origin to the target.
		Assert.Equal(new[] { Vector3.zero, new Vector3(4, 0, 3) }, kNav.GetNavPositions());
		// Working out the path does not set the agent's destination.
		Assert.False(kAgent.hasPath);
		kNav.SetDestinationToNav();
		Assert.Equal(new Vector3(4, 0, 3), kAgent.destination);
		Fw.Steps(30);
		// At the agent's default speed of 3.5, 30 frames (1 s) cover 3.5 of the 5 to (4,0,3).
		Assert.False(kNav.IsArrivalDestination(go.transform.position));
		Fw.Steps(20);
		Assert.True(kNav.IsArrivalDestination(go.transform.position));
		// After 50 frames the 5.83 covered reaches past the goal, and the walker is placed exactly
		// on it.
		Assert.Equal(new Vector3(4, 0, 3), go.transform.position);
	}

	[Fact]
	public void ShotFliesToItsTargetThenBlastsAndGivesTheKeysBack()
	{
		Host.Reset();
		GNpcModelObject kShooter;
		CallerBulletMgr kBullets;
		GGameEffectComp kGun = Fw.Gunner(new CallerObjectManager(), out kShooter, out kBullets);
		GPlayerModelObject kFoe = new GPlayerModelObject();
		// The foe's unit box has its near face at z 9.5; the GPlayerObjectComp lets the bullet
		// manager find the model it hits.
		Fw.Box("Foe", new Vector3(0, 1, 10), Vector3.one).AddComponent<GPlayerObjectComp>().m_kPlayerModelClass = kFoe;
		// Each flown frame steps the host, then moves the bullets by that frame's time.
		System.Action<int> Fly = n => { for (int i = 0; i < n; ++i) { Host.Step(); kBullets.vUpdate(Time.deltaTime); } };

		kGun.StartEffect("Flash");
		GameObject kTracer = kShooter.m_kActiveWeapon.m_akEffectBullet[24];
		Assert.True(kTracer.activeSelf);
		Assert.Equal(new Vector3(0, 1, 0), kTracer.transform.position);
		// One bullet takes key 24 (25 left to 24) and one direction slot (299 free); its tracer
		// starts at the socket.
		Assert.Equal(new[] { 24, 299 }, new[] { kShooter.m_kBulletLicenseKey.GetCount(), kBullets.FreeSlots });
		Fly(5);
		// 30 units a second for 5 frames of 1/30 s is 5 units.
		Assert.Equal(new Vector3(0, 1, 5), kTracer.transform.position);
		Fly(5);
		// By the tenth frame the tracer has reached the face at 9.5: it is hidden and the foe is
		// damaged.
		Assert.False(kTracer.activeSelf);
		Assert.Equal(new[] { kFoe }, kBullets.m_kDamaged);
		GameObject kSpark = kShooter.m_kActiveWeapon.m_akEffectBlast[0, 24];
		Assert.True(kSpark.activeSelf);
		// The blast under key 24 shows where the bullet struck.
		Assert.Equal(new Vector3(0, 1, 9.5f), kSpark.transform.position);
		// The direction slot is back, but key 24 stays held while the blast plays.
		Assert.Equal(new[] { 24, 300 }, new[] { kShooter.m_kBulletLicenseKey.GetCount(), kBullets.FreeSlots });
		Fly(16);
		// The 0.5 s blast lasts 15 frames, so 16 frames end it and return key 24.
		Assert.False(kSpark.activeSelf);
		Assert.Equal(25, kShooter.m_kBulletLicenseKey.GetCount());
		// An effect on a socket named neither shot nor hit fires nothing.
		GameObject kGlow = Host.MakePrefab(new GameObject("Glow"));
		kGlow.AddComponent<GEffectDataSetComp>().m_SocketName = "Head";
		GEffectManager.ms_Inst.RegisterEffect("Glow", kGlow, 1);
		// The Head socket sits on the gunner's root, at the same height as the shot socket.
		Fw.Child(kGun.transform.root.gameObject, "Head").transform.localPosition = new Vector3(0, 1, 0);
		kGun.StartEffect("Glow");
		Assert.Equal(25, kShooter.m_kBulletLicenseKey.GetCount());
	}

	[Fact]
	public void EffectIsPooledPlacedEndedOrReplayedAndItsSlotReused()
	{
		Host.Reset();
		GEffectManager.sCreateInstance();
		GObjectTransform.sCreateInstance();
		GameObject kBoom = Host.MakePrefab(new GameObject("Boom"));
		kBoom.AddComponent<GEffectDataSetComp>();
		Fw.Anim(kBoom, 0.5f, "Pop");
		// Only one instance of Boom is pooled.
		GEffectManager.ms_Inst.RegisterEffect("Boom", kBoom, 1);
		GGameEffectComp kCannon = new GameObject("Cannon").AddComponent<GGameEffectComp>();
		kCannon.transform.position = new Vector3(3, 0, 4);
		System.Action Run = () => { for (int i = 0; i < 16; ++i) { Host.Step(); GEffectManager.ms_Inst.LastUpdate(); } };

		kCannon.StartEffect("Boom");
		GEffectManager.GUseEffectNode kUse = GEffectManager.ms_Inst.m_kLastUseEffectNode;
		GameObject kFx = kUse.m_kEffect;
		// The pooled copy is named from the effect name and its pool index 0.
		Assert.Equal("Boom_ResClone0", kFx.name);
		Assert.True(kFx.activeSelf);
		// The effect is placed at the cannon that started it.
		Assert.Equal(new Vector3(3, 0, 4), kFx.transform.position);
		// With the only instance in use, a second start fails, as does an unknown name.
		Assert.False(GEffectManager.ms_Inst.ActiveEffect("Boom", null, Vector3.zero, Quaternion.identity));
		Assert.False(GEffectManager.ms_Inst.ActiveEffect("Smoke", null, Vector3.zero, Quaternion.identity));
		Run();
		// 16 frames outlast the 0.5 s Pop clip, so the effect is hidden.
		Assert.False(kFx.activeSelf);
		kCannon.StartEffect("Boom");
		// The same pooled object is used again.
		Assert.True(kFx.activeSelf);
		kUse.m_kDataSetComp.m_IsLoop = true;
		Run();
		// A looping effect stays shown and keeps playing past its clip.
		Assert.True(kFx.activeSelf);
		Assert.True(kFx.animation.IsPlaying("Pop"));
		GEffectManager.ms_Inst.Release();
		// Releasing the manager hides its effects.
		Assert.False(kFx.activeSelf);
	}

	[Fact]
	public void CrowdModelsAreHandedOutAndReturnedByKey()
	{
		Host.Reset();
		// Any instance left by an earlier test is released first.
		GCrowdSystem.sRelease();
		GCrowdSystem.sCreateInstance(2);
		try
		{
			GCrowdSystem kCrowd = GCrowdSystem.ms_Inst;
			GameObject kBlock = Host.MakePrefab(new GameObject("Block"));
			kBlock.AddComponent<GCrowdNodeComp>();
			// Slot 0 gets two models of Block plus the Rag prefab.
			Assert.True(kCrowd.CreateCrowd(0, kBlock, Host.MakePrefab(new GameObject("Rag")), 2));
			GCrowdSystem.stUseCrowdNode kNode = new GCrowdSystem.stUseCrowdNode();
			kCrowd.InitCrowdNode(ref kNode, false);
			// The nodes are struct copies of the one initialised node.
			GCrowdSystem.stUseCrowdNode kNode2 = kNode, kNode3 = kNode;
			Assert.True(kCrowd.ActiveCrowd(0, ref kNode));
			GameObject kModel = kCrowd.GetCrowdModel(ref kNode, false);
			Assert.True(kCrowd.ActiveCrowd(0, ref kNode2));
			Assert.NotSame(kModel, kCrowd.GetCrowdModel(ref kNode2, false));
			// Both models are out, so a third request is refused.
			Assert.False(kCrowd.ActiveCrowd(0, ref kNode3));

			kModel.SetActive(true);
			kModel.transform.position = new Vector3(2, 3, 0);
			kModel.GetComponent<GCrowdNodeComp>().ReturnCrowd();
			// Returning a model hides it and frees it.
			Assert.False(kModel.activeSelf);
			GameObject kRag = kCrowd.GetCrowdModel(ref kNode, true);
			Assert.True(kRag.activeSelf);
			// Asking for the rag gives it shown at the returned model's last place.
			Assert.Equal(new Vector3(2, 3, 0), kRag.transform.position);
			Assert.True(kCrowd.ActiveCrowd(0, ref kNode3));
			// The freed model goes to the next request.
			Assert.Same(kModel, kCrowd.GetCrowdModel(ref kNode3, false));

			// A reset hides the models and passes over slot 1, never created.
			kModel.SetActive(true);
			kCrowd.ResetData();
			Assert.False(kModel.activeSelf);
			// Slot 0 still counts as in use after the reset.
			Assert.True(kCrowd.IsUseCrowdModel(0));
		}
		finally { GCrowdSystem.sRelease(); }
	}

	[Fact]
	public void ResourcesGiveAFreshCopyEachTimeFromOneTemplate()
	{
		Host.Reset();
		GResourceManager.sCreateInstance();
		GResourceManager kRes = GResourceManager.ms_Inst;
		Host.AddResource("Chars/Hero", Host.MakePrefab(new GameObject("Hero")));
		try
		{
			GameObject a = kRes.CreateObject("Chars/", "Hero"), b = kRes.CreateObject("Chars/", "Hero");
			Assert.NotSame(a, b);
			Assert.Equal("Hero_CloneRes", b.name);
			Assert.True(a.activeSelf && b.activeSelf);
			// One inactive template "Hero_Res" is kept for both calls, and each call gives a fresh
			// active copy named "Hero_CloneRes".
			Assert.Single(Runtime.SceneObjects().FindAll(go => go.name == "Hero_Res" && !go.activeSelf));
			GameObject kTree = Host.MakePrefab(new GameObject("Tree"));
			// A prefab object given directly also yields a new active copy each time.
			GameObject t1 = kRes.CreateObject(kTree), t2 = kRes.CreateObject(kTree);
			Assert.NotSame(t1, t2);
			Assert.True(t1.activeSelf && t2.activeSelf);
		}
		finally { GResourceManager.sRelease(); }
	}

	[Fact]
	public void ResourcesFoundUnderARootComeBackActiveAndAfterTheirSceneIsGone()
	{
		Host.Reset();
		GResourceManager.sCreateInstance();
		GResourceManager kRes = GResourceManager.ms_Inst;
		try
		{
			GameObject kLevel = new GameObject("Level");
			Fw.Child(kLevel, "Tree");
			GameObject a = kRes.CreateObjectFromFindRootObject(kLevel, "Tree"), b = kRes.CreateObjectFromFindRootObject(kLevel, "Tree");
			Assert.NotSame(a, b);
			Assert.True(a.activeSelf && b.activeSelf);
			Object.DestroyImmediate(kLevel);
			kLevel = new GameObject("Level");
			Fw.Child(kLevel, "Tree");
			// After the level is destroyed and built again, the lookup still gives an active copy.
			Assert.True(kRes.CreateObjectFromFindRootObject(kLevel, "Tree").activeSelf);
		}
		finally { GResourceManager.sRelease(); }
	}

	[Fact]
	public void SeamlessLoadKeepsTheNodeThroughTheLoadThenCallsBackAndDropsIt()
	{
		Host.Reset();
		System.Action<string> kBuilder = Host.LevelBuilder;
		// Loading a level now makes one object named "Level " plus its name; the builder is put
		// back in the finally.
		Host.LevelBuilder = name => new GameObject("Level " + name);
		try
		{
			List<string> kLog = new List<string>();
			GSeamlessManager.sCreateInstance();
			// Logs the loaded level's name and whether the node's clone still exists at the time
			// of the callback.
			GSeamlessManager.ms_Inst.Fun_Complete = () => kLog.Add(Application.loadedLevelName + " " + (GameObject.Find("Node(Clone)") != null));
			GameObject kNode = Host.MakePrefab(new GameObject("Node"));
			kNode.AddComponent<GMapNodeComp>();
			// The scene being left holds MapData, which points at the node prefab.
			Host.Build(() => new GameObject("MapData").AddComponent<GGameMapDataComp>().kMapNodeObject = kNode);
			Assert.True(GSeamlessManager.ms_Inst.LoadSingleMap("Stage2"));
			Host.Step();
			Assert.NotNull(GameObject.Find("Level Stage2"));
			Assert.Null(GameObject.Find("MapData"));
			Assert.NotNull(GameObject.Find("Node(Clone)"));
			// After one step the new level is in, the old MapData is gone, the node's clone
			// remains, and the callback has not run.
			Assert.Empty(kLog);
			Host.Step();
			Assert.Equal(new[] { "Stage2 True" }, kLog);
			// The second step runs the callback while the node still exists, then drops the node.
			Assert.Null(GameObject.Find("Node(Clone)"));
		}
		finally { Host.LevelBuilder = kBuilder; }
	}
}
