// The framework's utilities, and the rules and error paths that its jobs rest on.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Bit = GBitOperator.eBitOP;
using Ai = GProcessAi.eProcessAI;
using Att = GProcessAi.eAttackType;
using Node = GAnimNodeBlendByBase.eAniCrsType;
using Part = GAnimNodeBlendPerBone.eChildNode;
using Dir = GObjectTransform.eRealMoveDir;
using Move = GObjectTransform.eEMoveDir;

/// <summary>
/// xUnit runs the tests of one collection one at a time; these tests share Host, the framework
/// singletons and the shared frame step with FrameworkTests in the same "Player" collection, so
/// they must not run side by side.
/// </summary>
[Collection("Player")]
public class FrameworkRuleTests
{
	/// <summary>
	/// Compares by distance below 1e-4 rather than exact equality, because rotated and stepped
	/// vectors carry float error; the message shows both vectors when it fails.
	/// </summary>
	static void Near(Vector3 a, Vector3 b) { Assert.True((a - b).magnitude < 1e-4f, a + " != " + b); }

	[Fact]
	public void BitFlagsMathAndTheKeyPool()
	{
		Host.Reset();
		GBitOperator kBits = new GBitOperator();
		// BIT_03 and BIT_32 together give 0x80000004: the third bit from the bottom (value 4) and
		// the top bit.
		kBits.SetBit(Bit.BIT_03);
		kBits.SetBit(Bit.BIT_32);
		Assert.Equal(0x80000004u, kBits.GetBit());
		// The low mask 0x0000000F reads true while bit 3 is set; once it is cleared, the top bit
		// alone does not satisfy it.
		Assert.True(kBits.IsSetBit(Bit.BIT_0000000F));
		kBits.ClearBit(Bit.BIT_03);
		Assert.False(kBits.IsSetBit(Bit.BIT_0000000F));

		// sCycleRound wraps within 0..5: 6, one past the top, comes back to 0, and -1 comes round
		// to 5.
		Assert.Equal(0, GMath.sCycleRound(6, 0, 5));
		Assert.Equal(5, GMath.sCycleRound(-1, 0, 5));
		Assert.Equal(-2f, GMath.sClamp_11(-2.3f));
		Assert.Equal(0.4f, GMath.sClamp_11(0.4f));
		GMath.stBound kBound = new GMath.stBound();
		GMath.sSetBoundArea(ref kBound, 0, 0, 5, 9);
		// The bound from (0,0) to (5,9) holds its own corner (5,9), so its edges count as inside;
		// (6,0) lies past the right edge.
		Assert.True(GMath.sIncludePoint(ref kBound, 5, 9) && !GMath.sIncludePoint(ref kBound, 6, 0));

		GLicenseKeyINT kKeys = new GLicenseKeyINT();
		kKeys.Create();
		kKeys.CreateLicenseKey(3);
		// Three keys come out from the top down (2, 1, 0), and a pool with none left gives -1.
		Assert.Equal(new[] { 2, 1, 0, -1 }, new[] { kKeys.GetUseLicenseKey(), kKeys.GetUseLicenseKey(), kKeys.GetUseLicenseKey(), kKeys.GetUseLicenseKey() });
		kKeys.AddUseLicenseKey(1);
		// A key given back is the next one handed out.
		Assert.Equal(1, kKeys.GetUseLicenseKey());
		kKeys.ResetLicenseKey();
		kKeys.AddUseLicenseKey(7);
		Assert.Equal(3, kKeys.GetCount());
	}

	[Fact]
	public void LocksOverflowAfterEightSecondsAndTimedWorkRunsOnItsInterval()
	{
		Host.Reset();
		float fStep = Host.FrameStep;
		// With half-second frames, 16 steps cover 8 s; the step and the singleton are put back in
		// the finally so later tests in the collection see neither.
		Host.FrameStep = 0.5f;
		GProcessTimeWorkSys.sCreateInstance();
		try
		{
			GBaseLockSystem<int> kLocks = new GBaseLockSystem<int>();
			kLocks.vCreate();
			int iOver = 0, iWork = 0;
			kLocks.m_CallBackOverflowerTime = () => ++iOver;
			Assert.True(kLocks.InsertLock(7));
			// A second lock on a value already locked is refused.
			Assert.False(kLocks.InsertLock(7));
			GProcessTimeWorkSys kWork = GProcessTimeWorkSys.ms_Inst;
			Assert.True(kWork.InsertWorkFunction("Regen", 1f, () => ++iWork));
			// The same name is refused, so the +100 work never runs and iWork counts only "Regen".
			Assert.False(kWork.InsertWorkFunction("Regen", 0f, () => iWork += 100));
			GProcessTimeWorkSys.GWorkNode kHeld = new GProcessTimeWorkSys.GWorkNode();
			// kHeld is set up on a 1 s interval but never inserted, so it is polled by hand
			// through ExcuteWorkData below.
			kWork.SetupWorkData(kHeld, 1f);
			List<bool> kDue = new List<bool>();
			for (int i = 0; i < 16; ++i)
			{
				Host.Step();
				kLocks.vUpdate();
				kWork.Update();
				// Polled on the first three frames only: 0.5 s is not due, 1.0 s is, and 1.5 s is
				// not again, so the interval starts over once it comes due.
				if (i < 3) kDue.Add(kWork.ExcuteWorkData(kHeld));
				// At i == 14, 7.5 s have passed and no lock has overflowed yet; the one overflow
				// counted below comes by the 8 s of the sixteenth step.
				if (i == 14) Assert.Equal(0, iOver);
			}
			// "Regen" on a 1 s interval over 8 s of frames runs 8 times.
			Assert.Equal(new[] { 1, 8 }, new[] { iOver, iWork });
			Assert.Equal(new[] { false, true, false }, kDue);
		}
		finally { Host.FrameStep = fStep; GProcessTimeWorkSys.sRelease(); }
	}

	[Fact]
	public void ObjectTransformMovesAndTurns()
	{
		Host.Reset();
		GObjectTransform.sCreateInstance();
		GObjectTransform kTrs = GObjectTransform.ms_Inst;
		Near(Vector3.right, kTrs.GetMovingDirection(Dir.eRMD_R, 0));
		// The second argument 1 turns each direction a further 45 degrees about y: right at 90
		// becomes 135, and forward-left at -45 becomes straight forward.
		Near(Quaternion.Euler(0, 135, 0) * Vector3.forward, kTrs.GetMovingDirection(Dir.eRMD_R, 1));
		Near(Vector3.forward, kTrs.GetMovingDirection(Dir.eRMD_FL, 1));

		Move eMove = Move.eMD_Stationary;
		Dir eDir = Dir.eRMD_None;
		kTrs.SetMoveDir8(Move.eMD_Forward, ref eMove, ref eDir, true);
		// eDir gathers the pressed keys into an 8-way direction: forward, then right, gives
		// forward-right, while eMove keeps only the last key.
		Assert.Equal(Dir.eRMD_FW, eDir);
		kTrs.SetMoveDir8(Move.eMD_Right, ref eMove, ref eDir, true);
		Assert.Equal(Dir.eRMD_FR, eDir);
		Assert.Equal(Move.eMD_Right, eMove);

		GObjectTransform.stMoving kMoving = new GObjectTransform.stMoving();
		kMoving.Initialization();
		kMoving.fMovSpeed = 3f;
		Host.Step();
		kTrs.UpdateMoveDirection_Opp(ref kMoving, Dir.eRMD_BW, 0);
		// Moving backward at speed 3 for one frame gives a velocity of 0.1 along -z, the speed
		// times a 1/30 s frame.
		Near(new Vector3(0, 0, -0.1f), kMoving.kVelocity);

		GameObject go = new GameObject("Turret");
		GObjectTransform.stRotate kRot = new GObjectTransform.stRotate();
		kRot.Initialization();
		kRot.kSrcObj = go.transform;
		kRot.fBRSpeed = 2f;
		kTrs.ActiveBlendRot(ref kRot, Quaternion.identity, Quaternion.Euler(0, 90, 0));
		// The blend from identity to 90 degrees about y at speed 2 is done within 16 frames; then
		// bBlendRot is off and the turret faces +x.
		for (int i = 0; i < 16; ++i) { Host.Step(); kTrs.UpdateBlendRotation(ref kRot); }
		Assert.False(kRot.bBlendRot);
		Near(Vector3.right, go.transform.forward);

		kMoving.kSrcObj = go.transform;
		kMoving.kTargetPos = new Vector3(5, 0, 0);
		// With the turret at the origin facing +x, a target 5 ahead is not reached yet.
		Assert.False(kTrs.CheckGoalPosition(ref kMoving));
		kMoving.kTargetPos = new Vector3(-1, 0, 0);
		// A target at -1, behind the facing direction, counts as the goal.
		Assert.True(kTrs.CheckGoalPosition(ref kMoving));
	}

	[Fact]
	public void UtilityLookupsInputPickingAndTheJoystickDirection()
	{
		Host.Reset();
		GObjectTransform.sCreateInstance();
		GameObject kBody = new GameObject("Body"), kSpine = Fw.Child(kBody, "Spine"), kArm = Fw.Child(kSpine, "Arm");
		// Arm is two levels below Body, so the lookup searches the whole subtree; a name nowhere
		// in it gives null.
		Assert.Same(kArm.transform, GGameUtility.sFindTransform(kBody.transform, "Arm", false));
		Assert.Null(GGameUtility.sFindTransform(kBody.transform, "Leg", false));
		ArrayList kList = new ArrayList();
		GGameUtility.sChildTransformToList(kSpine.transform, ref kList);
		// The list starts with the given transform itself, then its children.
		Assert.Equal(new object[] { kSpine.transform, kArm.transform }, kList.ToArray());
		GameObject kCoat = new GameObject("Coat");
		SkinnedMeshRenderer kMesh = kCoat.AddComponent<SkinnedMeshRenderer>();
		kMesh.bones = new[] { new GameObject("Arm").transform };
		// Each bone is swapped for the body's transform of the same name, and the coat is moved
		// under the body.
		GGameUtility.sChangeSkinMesh(kBody, kCoat);
		Assert.Same(kArm.transform, kMesh.bones[0]);
		Assert.Same(kBody.transform, kCoat.transform.parent);
		Transform kTail = new GameObject("Tail").transform;
		kMesh.bones = new[] { kTail, new GameObject("Arm").transform };
		// Tail has no namesake in the body, so it stays as it is; only the Arm bone is swapped.
		GGameUtility.sChangeSkinMesh(kBody, kCoat);
		Assert.Equal(new[] { kTail, kArm.transform }, kMesh.bones);

		// The mouse ray takes the nearest solid collider: no trigger, none tagged NCOL or Weapon.
		Camera kCam = Fw.Cam(new Vector3(0, 0, -10), Quaternion.identity);
		// The camera at z -10 looks along +z with the mouse centred, so the ray runs straight down
		// the z axis through all four boxes.
		Fw.Box("Trigger", new Vector3(0, 0, -5), Vector3.one).collider.isTrigger = true;
		Fw.Box("Pass", new Vector3(0, 0, -3), Vector3.one).tag = "NCOL";
		GameObject kWall = Fw.Box("Wall", new Vector3(0, 0, 2), Vector3.one);
		Fw.Box("Far", new Vector3(0, 0, 6), Vector3.one);
		GObjectTransform.ms_Inst.MousePosToPickingPos(kCam, Input.mousePosition);
		// The trigger at z -5 and the NCOL box at z -3 are passed over; of the rest, Wall is
		// nearer than Far.
		Assert.Same(kWall.collider, GObjectTransform.ms_Inst.m_kHit.collider);
		// The unit box at z 2 has its near face at 2 - 0.5 = 1.5.
		Near(new Vector3(0, 0, 1.5f), GObjectTransform.ms_Inst.m_kHit.point);

		// The stick's up turns by the joystick rotation (-90 about y) to the camera's view.
		GObjectTransform.stMoving kMoving = new GObjectTransform.stMoving();
		Vector2 kStick = new Vector2(0, 1);
		GObjectTransform.ms_Inst.UpdateMoveDirection_Joystic(kCam, ref kMoving, ref kStick);
		Near(new Vector3(-1, 0, 0), kMoving.kMoveDir);
		// A click beside every box picks nothing.
		Assert.False(GObjectTransform.ms_Inst.MousePosToPickingPos(kCam, Vector3.zero));
	}

	[Fact]
	public void PerBoneNodePlaysTheUpperClipOnItsCopyAndTurnsTheBonesWithIt()
	{
		Host.Reset();
		CallerAnimTree kComp = Fw.Hero();
		GameObject kHero = kComp.gameObject;
		GameObject kArm = Fw.Child(Fw.Child(kHero, "Spine"), "Arm");
		// Skel mirrors the hero's Spine/Arm chain and carries its own Wave clip; it is passed to
		// the tree as the skeleton.
		GameObject kSkel = Host.MakePrefab(new GameObject("Skel"));
		Fw.Anim(kSkel, 1f, "Wave");
		Fw.Child(Fw.Child(kSkel, "Spine"), "Arm");
		GAnimTreeSystem kTree = new GAnimTreeSystem();
		kTree.Create(kHero, kComp.animation, kSkel, null);
		GAnimNodeBlendPerBone kUpper = (GAnimNodeBlendPerBone)kTree.CreateAnimNodeNode("upper", Node.eCrs_AnimPerBone);
		kTree.AddAnimNodeToParentAnimNode("root", kUpper);
		// The base child plays on the hero itself, the division-bone child on the skeleton's copy.
		kUpper.AddChildNode(Part.eOneBaseChild, kTree.CreateAnimNodeNode("base", Node.eCrs_AnimList));
		kUpper.AddChildNode(Part.eDiviBoneChild, kTree.CreateAnimNodeNode("wave", Node.eCrs_AnimList));
		kTree.AddAnimCilpToParentAnimNode("base", "idle", "Idle", 0, WrapMode.Loop);
		kTree.AddAnimCilpToParentAnimNode("wave", "wave", "Wave", 0, WrapMode.Loop);
		kUpper.AcceptDivisionBone("Spine");

		// Activating child 1 puts a copy of Skel under the hero, named "Skel"; the hero keeps Idle
		// while the copy plays Wave.
		kTree.ActiveChildIndex(kUpper, 1, 0.1f);
		Transform kCopy = kHero.transform.Find("Skel");
		Assert.True(kComp.animation.IsPlaying("Idle"));
		Assert.True(kCopy.animation.IsPlaying("Wave"));
		Transform kCopyArm = kCopy.Find("Spine/Arm");
		// Arm sits below Spine, the division bone, so after the tree's Update the hero's Arm takes
		// the copy's world rotation.
		kCopyArm.rotation = Quaternion.Euler(0, 0, 60);
		kTree.Update();
		Assert.Equal(kCopyArm.rotation, kArm.transform.rotation);
	}

	[Fact]
	public void ShotAtNothingGivesBothKeysBackAndAFanFiresSeven()
	{
		Host.Reset();
		GNpcModelObject kShooter;
		CallerBulletMgr kBullets;
		GGameEffectComp kGun = Fw.Gunner(new CallerObjectManager(), out kShooter, out kBullets);
		GameObject[] akTracer = kShooter.m_kActiveWeapon.m_akEffectBullet;
		kGun.StartEffect("Flash");
		// With no collider anywhere the shot hits nothing: all 25 bullet keys and 300 direction
		// slots are back and tracer 24 is not left shown.
		Assert.Equal(new[] { 25, 300 }, new[] { kShooter.m_kBulletLicenseKey.GetCount(), kBullets.FreeSlots });
		Assert.False(akTracer[24].activeSelf);

		// The 40-wide wall spans x from -20 to 20 with its near face at z 9.5, so a fan bullet at
		// 30 degrees meets it at x = 9.5 · tan 30 ≈ 5.5, well inside.
		Fw.Box("Wall", new Vector3(0, 1, 10), new Vector3(40, 2, 1));
		GEffectManager.ms_Inst.m_kLastUseEffectNode.m_kDataSetComp.m_eBehaviroShot = GBaseEffectDataSetComp.eBehaviorShot.eBS_FanShape;
		kGun.StartEffect("Flash");
		// The fan fires seven bullets: 25 - 7 = 18 keys and 300 - 7 = 293 slots remain, the keys
		// taken from 24 down to 18.
		Assert.Equal(new[] { 18, 293 }, new[] { kShooter.m_kBulletLicenseKey.GetCount(), kBullets.FreeSlots });
		Near(Quaternion.Euler(0, 30, 0) * Vector3.forward, akTracer[24].transform.forward);
		Near(Quaternion.Euler(0, -5, 0) * Vector3.forward, akTracer[19].transform.forward);
		Near(Vector3.forward, akTracer[18].transform.forward);
	}

	[Fact]
	public void AnObstructionAheadWinsOverTheRange()
	{
		Host.Reset();
		GNpcModelObject kOrc = new GNpcModelObject();
		GameObject go = new GameObject("Orc");
		kOrc.SetupObject(go.transform);
		kOrc.m_kCharCtrller = go.AddComponent<CharacterController>();
		kOrc.m_fFrontCheckDis = 4f;
		kOrc.m_kTargetObj = new GameObject("Foe");
		kOrc.m_kTargetObj.transform.position = new Vector3(0, 0, 30);
		// The orc stands at the origin facing +z; this unit box has its near face at 2.5, on layer
		// 8, with the foe 30 away.
		GameObject kRock = Fw.Box("Rock", new Vector3(0, 0, 3f), Vector3.one);
		kRock.layer = 8;
		Assert.Equal(Ai.eAI_Trace, GProcessAi.sProcEnemyAttackDecision(kOrc, Att.eAtt_Short));
		// Moved to 2.4, the rock's near face is at 1.9.
		kRock.transform.position = new Vector3(0, 0, 2.4f);
		Assert.Equal(Ai.eAI_RouteMove, GProcessAi.sProcEnemyAttackDecision(kOrc, Att.eAtt_Short));
		kRock.layer = 0;
		kRock.tag = "Monster";
		// Off layer 8 but tagged Monster, with its near face at 0.9.
		kRock.transform.position = new Vector3(0, 0, 1.4f);
		Assert.Equal(Ai.eAI_PosFixed, GProcessAi.sProcEnemyAttackDecision(kOrc, Att.eAtt_Short_Long));
		// Without a controller the radius is 1: a body 1.9 ahead blocks the way.
		kOrc.m_kCharCtrller = null;
		kRock.transform.position = new Vector3(0, 0, 2.4f);
		Assert.Equal(Ai.eAI_PosFixed, GProcessAi.sProcEnemyAttackDecision(kOrc, Att.eAtt_Short_Long));
	}

	[Fact]
	public void NavNeedsAnAgentAndAClickOnTheGroundSetsTheDestination()
	{
		Host.Reset();
		GNavAgentSys kNav = new GNavAgentSys();
		// An object without a NavMeshAgent cannot host the system.
		Assert.False(kNav.Create(new GameObject("NoAgent").transform));
		GameObject go = new GameObject("Walker");
		NavMeshAgent kAgent = go.AddComponent<NavMeshAgent>();
		Assert.True(kNav.Create(go.transform));
		// A second Create on the same system is refused.
		Assert.False(kNav.Create(go.transform));

		// Turned 90 degrees about x, the camera looks straight down from (4,10,3), so the centred
		// mouse ray falls through x 4, z 3.
		Camera kCam = Fw.Cam(new Vector3(4, 10, 3), Quaternion.Euler(90, 0, 0));
		Assert.True(kNav.CalMovePosition(kCam, Input.mousePosition));
		// With nothing under the mouse the call still returns true and m_kDestPos stays zero.
		Assert.Equal(Vector3.zero, kNav.m_kDestPos);
		// A box of height zero still has a nonzero size, so rays can hit it; the ray meets its top
		// at y 0, giving (4,0,3).
		Fw.Box("Ground", Vector3.zero, new Vector3(100, 0, 100));
		Assert.True(kNav.CalMovePosition(kCam, Input.mousePosition));
		kNav.SetDestinationToNav();
		Near(new Vector3(4, 0, 3), kAgent.destination);
	}
}
