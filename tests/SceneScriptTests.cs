// The scripts that a scene hosts, each started as Unity starts it: put on an object, its inspector
// fields set, then driven frame by frame through the stand-in's host-facing calls.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a reset Host with its own output writer, and Dispose checks that log
/// afterwards.
/// </summary>
[Collection("Player")]
public class SceneScriptTests : IDisposable
{
	readonly StringWriter m_kOut = new StringWriter();

	public SceneScriptTests()
	{
		// Resetting first keeps keys, objects and screenshots from earlier tests out of this one.
		Host.Reset();
		// Output is captured so that tests can assert on the messages scripts log.
		Host.Output = m_kOut;
	}

	// A script message that threw is logged, not raised: no test may leave one behind.
	public void Dispose()
	{
		Host.Output = Console.Out;
		// Only the level-load test sets LevelBuilder. Clearing it here keeps it from reaching
		// later tests.
		Host.LevelBuilder = null;
		Assert.DoesNotContain("Exception", m_kOut.ToString());
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// The check passes when the length of the difference is under 1e-4.
		Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + ", got " + actual);
	}
	/// <summary>
	/// Assert.Equal with precision 4 compares both values rounded to four decimal places.
	/// </summary>
	static void Near(float expected, float actual) { Assert.Equal(expected, actual, 4); }

	static T Put<T>(string name) where T : Component
	{
		T c = null;
		// The component is created inside Host.Build, like the objects in the tests below, so its
		// fields can be set before the first Step.
		Host.Build(() => c = new GameObject(name).AddComponent<T>());
		return c;
	}

	static Material GShaderMaterial(string shaderName)
	{
		// The shader is given only a name. The scripts under test go by that name.
		return new Material(new Shader { name = shaderName });
	}

	[Fact]
	public void FreeMoveCamera_KeysMoveAlongItsAxes_RightMouseTurnsIt()
	{
		// The camera is turned 90° about Y, so its forward and right differ from the world axes
		// and movement along world axes would fail the checks.
		Quaternion kOrg = Quaternion.Euler(0, 90, 0);
		GFreeMoveCamara cam = null;
		Host.Build(() =>
		{
			cam = new GameObject("Cam").AddComponent<GFreeMoveCamara>();
			cam.m_fMoveSpeed = 3f;
			cam.transform.rotation = kOrg;
		});
		Transform t = cam.transform;
		Vector3 fwd = kOrg * Vector3.forward, right = kOrg * Vector3.right;
		// step is one frame of movement at speed 3.
		float step = 3f * Host.FrameStep;

		// W and D held for three frames (down, held, up), then S and A tapped for one.
		Host.PressKey(KeyCode.W); Host.PressKey(KeyCode.D); Host.Step();
		Host.Step();
		Host.ReleaseKey(KeyCode.W); Host.ReleaseKey(KeyCode.D); Host.Step();
		Host.PressKey(KeyCode.S); Host.PressKey(KeyCode.A); Host.ReleaseKey(KeyCode.S); Host.ReleaseKey(KeyCode.A); Host.Step();
		Host.Step();
		// The five frames must net exactly two steps along forward and two along right.
		Near((fwd + right) * (2 * step), t.position);

		// Mouse moves without the right button do nothing; with it held they turn the camera.
		Host.SetAxis("Mouse X", 1f); Host.Step();
		// Without the right button held, Mouse X leaves the view unchanged.
		Near(fwd, t.forward);
		Host.PressKey(KeyCode.Mouse1); Host.SetAxis("Mouse X", 0.5f); Host.SetAxis("Mouse Y", 0.25f); Host.Step();
		Host.SetAxis("Mouse X", 0.5f); Host.Step();
		Host.ReleaseKey(KeyCode.Mouse1); Host.Step();
		Host.SetAxis("Mouse X", 1f); Host.Step();
		float fTurn = 200f * Host.FrameStep;
		// Yaw adds the two held frames at 0.5 each, one fTurn in all. Pitch is 0.25·fTurn from the
		// one frame Mouse Y was set. The release frame and the later Mouse X of 1 add nothing.
		Near((Quaternion.Euler(0.25f * fTurn, fTurn, 0) * kOrg) * Vector3.forward, t.forward);
		// Turning the camera must not move it.
		Near((fwd + right) * (2 * step), t.position);
	}

	[Fact]
	public void SetupCamPos_PlacesTheCamera_AndFollowsOnlyWithItsRealTimeFlags()
	{
		SetupCamPos cam = null;
		GameObject eye = null, look = null;
		Host.Build(() =>
		{
			eye = new GameObject("Eye"); eye.transform.position = new Vector3(0, 5, -10);
			look = new GameObject("LookAt"); look.transform.position = new Vector3(0, 0, 0);
			GameObject go = new GameObject("Camera");
			go.AddComponent<Camera>();
			cam = go.AddComponent<SetupCamPos>();
			cam.m_kCamEye = eye; cam.m_kLookat = look; cam.m_CamFov = 30f;
		});
		// The first Step places the camera at the eye and points it at the look target. From
		// (0,5,-10) toward the origin, that direction is (0,-5,10) normalized.
		Host.Step();
		Camera c = cam.GetComponent<Camera>();
		Near(30f, c.fieldOfView);
		Near(eye.transform.position, cam.transform.position);
		Near(new Vector3(0, -5, 10).normalized, cam.transform.forward);

		eye.transform.position = new Vector3(10, 0, 0); cam.m_CamFov = 50f;
		Host.Step();
		// Without the real-time flags, moving the eye and changing the FOV after the first Step
		// have no effect.
		Near(new Vector3(0, 5, -10), cam.transform.position);
		Near(30f, c.fieldOfView);

		cam.m_RealTimeUpdateFov = true;
		Host.Step();
		// The FOV flag alone brings in the new FOV but leaves the position where it was.
		Near(50f, c.fieldOfView);
		Near(new Vector3(0, 5, -10), cam.transform.position);
		cam.m_RealTimeUpdatePos = true;
		Host.Step();
		Near(new Vector3(10, 0, 0), cam.transform.position);
		// With the position flag, the camera moves to (10,0,0) and looks back at the origin, which
		// is forward (-1,0,0).
		Near(new Vector3(-1, 0, 0), cam.transform.forward);
	}

	[Fact]
	public void MoveCharacterTest_MovesTheTargetDiagonally_CameraKeepsDistance_WheelZooms()
	{
		MoveCharacterTest cam = null;
		GameObject target = null;
		Host.Build(() =>
		{
			target = new GameObject("Target");
			target.AddComponent<CharacterController>();
			GameObject go = new GameObject("Camera");
			go.AddComponent<Camera>();
			cam = go.AddComponent<MoveCharacterTest>();
			cam.m_kTarget = target;
		});
		float dt = Host.FrameStep;
		Host.PressKey(KeyCode.W); Host.ReleaseKey(KeyCode.W); Host.Step();
		// A W tap lasting one frame moves the target by (-1,0,-1)·5·dt, an unnormalized diagonal,
		// and 7·dt down. The camera stays 13 from the target and faces it.
		Near(new Vector3(-1, 0, -1) * (5f * dt) + new Vector3(0, -7f * dt, 0), target.transform.position);
		Near(13f, Vector3.Distance(target.transform.position, cam.transform.position));
		Near(cam.transform.forward, (target.transform.position - cam.transform.position).normalized);

		Host.PressKey(KeyCode.D); Host.Step();
		Host.ReleaseKey(KeyCode.D); Host.SetAxis("Mouse ScrollWheel", -1f); Host.Step();
		// D is held for two frames, adding (-1,0,1)·10·dt. Each of the three frames so far adds
		// -7·dt, so the total is -21·dt.
		Near(new Vector3(-1, 0, -1) * (5f * dt) + new Vector3(-1, 0, 1) * (10f * dt) + new Vector3(0, -21f * dt, 0), target.transform.position);
		// A wheel of -1 adds 0.2 to the distance (13 to 13.2). The two +1 frames below take 0.4
		// off (13.2 to 12.8).
		Near(13.2f, Vector3.Distance(target.transform.position, cam.transform.position));
		Host.SetAxis("Mouse ScrollWheel", 1f); Host.Step(); Host.SetAxis("Mouse ScrollWheel", 1f); Host.Step();
		Near(12.8f, Vector3.Distance(target.transform.position, cam.transform.position));
	}

	[Fact]
	public void GlowBlink_RampsAlphaUpAndDown_HoldsOneWhenOff_ReportsAWrongShader()
	{
		Material mat = GShaderMaterial("GShader/Glow_Blink");
		mat.SetFloat("_GlowBlinkSpeed", 3f);
		GShader_GlowBlink blink = Put<GShader_GlowBlink>("Glow");
		blink.m_kTargetMaterial = mat;
		float[] a = new float[25];
		for (int i = 0; i < a.Length; ++i) { Host.Step(); a[i] = mat.GetFloat("_GlowBlinkAlpha"); }
		// 3 a second at 30 frames a second: 0.1 a frame, up to 1 at frame 10, down to 0 at frame 20.
		Near(0.1f, a[0]);
		Assert.Equal(1f, a[9]);
		Near(0.5f, a[14]);
		Assert.Equal(0f, a[19]);
		Near(0.4f, a[23]);

		// With blinking off, the alpha is held at 1.
		blink.m_IsBlink = false;
		Host.Step();
		Assert.Equal(1f, mat.GetFloat("_GlowBlinkAlpha"));

		Material plain = GShaderMaterial("GShader/Diffuse");
		// A material on a non-Glow shader gets the logged message and keeps its alpha at 0.
		Put<GShader_GlowBlink>("NoGlow").m_kTargetMaterial = plain;
		Host.Step(); Host.Step();
		Assert.Contains("Glow 계열의 쉐이더가 아닙니다.", m_kOut.ToString());
		Assert.Equal(0f, plain.GetFloat("_GlowBlinkAlpha"));
	}

	[Fact]
	public void MoveUV_ScrollsByDirectionEachSecond_AndWraps()
	{
		Material mat = GShaderMaterial("GShader/MoveUV");
		mat.SetVector("_ScrollDirection", new Vector4(3f, -6f, 0, 0));
		Put<GShader_MoveUV>("UV").m_kTargetMaterial = mat;
		for (int i = 0; i < 30; ++i) Host.Step();
		Vector4 r = mat.GetVector("_ScrollRange");
		// The direction is per second, so 30 frames move the range by exactly (3,-6).
		Near(3f, r.x); Near(-6f, r.y);
		for (int i = 0; i < 30; ++i) Host.Step();
		r = mat.GetVector("_ScrollRange");
		// After a second second, x reaches 6 and stays, while y, -12 unwrapped, is expected ten
		// higher at -2.
		Near(6f, r.x); Near(-2f, r.y);
	}

	[Fact]
	public void ScreenOperator_QPausesAndResumes_F12TakesAScreenshot()
	{
		GScreenOperatorComp op = Put<GScreenOperatorComp>("ScreenOp");
		op.strPath = "shots/"; op.strShotFileName = "a.png";
		Host.Step();
		Host.PressKey(KeyCode.Q); Host.Step();
		// Q sets timeScale to 0, and Time.time does not advance while paused. A second Q brings it
		// back to 1.
		Assert.Equal(0f, Time.timeScale);
		float fTime = Time.time;
		Host.Step();
		Assert.Equal(fTime, Time.time);
		Host.PressKey(KeyCode.Q); Host.Step();
		Assert.Equal(1f, Time.timeScale);

		Host.PressKey(KeyCode.F12); Host.Step();
		// The screenshot path is strPath followed by strShotFileName, and it is also logged.
		Assert.Equal(new[] { "shots/a.png" }, Host.Screenshots);
		Assert.Contains("Save ScreenShot: shots/a.png", m_kOut.ToString());
	}

	[Fact]
	public void WWWObject_LoadsAFileUrl_CallsBackOnce_GetTextGivesTheText()
	{
		// A unique temp name keeps parallel or leftover files apart. The text mixes non-ASCII
		// characters and a newline to check that GetText returns it unchanged.
		string path = Path.Combine(Path.GetTempPath(), "bg_www_" + Guid.NewGuid() + ".txt");
		File.WriteAllText(path, "공지 notice\nline 2");
		try
		{
			GWWWObjectComp www = Put<GWWWObjectComp>("WWW");
			int iCalls = 0;
			GBaseWWWObjectComp kGot = null;
			www.GetUriData("file://" + path, GBaseWWWObjectComp.eDataType.eDataType_Text, k => { iCalls++; kGot = k; });
			for (int i = 0; i < 3; ++i) Host.Step();
			// Over three Steps the callback runs once, and it is passed the component itself.
			Assert.Equal(1, iCalls);
			Assert.Same(www, kGot);
			Assert.Null(www.m_kWWW.error);
			Assert.Equal("공지 notice\nline 2", www.GetText());
		}
		finally { File.Delete(path); }
	}

	[Fact]
	public void DontDestroyAndLoadSys_ObjectsSurviveALevelLoad_OthersDoNot()
	{
		// A loaded level here is one named object, so the test can see that the load happened.
		Host.LevelBuilder = name => new GameObject("Level_" + name);
		GameObject keep = null, load = null, other = null;
		Host.Build(() =>
		{
			keep = new GameObject("Keep"); keep.AddComponent<GDontDestroyComp>();
			load = new GameObject("Load"); load.AddComponent<GLoadSysComp>();
			new GameObject("Fade").transform.parent = load.transform;
			other = new GameObject("Other");
		});
		Host.Step();
		Application.LoadLevel("Next");
		Host.Step();
		// Keep, Load and Load's child survive the load. Other is destroyed, which Unity's ==
		// compares as null.
		Assert.True(keep != null && load != null && load.transform.Find("Fade") != null);
		Assert.True(other == null);
		Assert.NotNull(GameObject.Find("Level_Next"));
	}

	[Fact]
	public void Kiki_EventBackIdle_SetsTheAnimatorBackToIdle()
	{
		GKikiComp kiki = null;
		Host.Build(() =>
		{
			GameObject go = new GameObject("Kiki");
			go.AddComponent<Animator>();
			kiki = go.AddComponent<GKikiComp>();
		});
		Host.Step();
		Animator anim = kiki.GetComponent<Animator>();
		anim.Play("kiki_jump");
		// EventBackIdle is sent as a message, the way an animation event would call it. It sets
		// the state back to idle from jump.
		kiki.gameObject.SendMessage("EventBackIdle");
		Assert.Equal("kiki_idle", anim.m_strState);
	}

	// A model prefab: skeleton "Bip" with bones Spine and Head, sockets under it, a cap part skinned
	// to its Head.
	static GameObject Model(string name, string strCap)
	{
		GameObject root = new GameObject(name);
		GModelDataSetComp data = root.AddComponent<GModelDataSetComp>();
		Transform bip = Child(root.transform, "Bip", Vector3.zero);
		Transform head = Child(Child(bip, "Spine", new Vector3(0, 1, 0)), "Head", new Vector3(0, 0.5f, 0));
		data.kMainWpSocket = Child(bip, "Hand_R", new Vector3(0.5f, 1, 0)).gameObject;
		data.kSubWpSocket = Child(bip, "Hand_L", new Vector3(-0.5f, 1, 0)).gameObject;
		data.kShieldSocket = Child(bip, "Arm_L", new Vector3(-0.4f, 1.2f, 0)).gameObject;
		Transform cap = Child(root.transform, strCap, Vector3.zero);
		// The cap is skinned to this model's own Head. The swaps below must rebind a cap to the
		// instance's Head.
		cap.gameObject.AddComponent<SkinnedMeshRenderer>().bones = new[] { head };
		data.kPart_Cap = cap.gameObject;
		return Host.MakePrefab(root);
	}

	static Transform Child(Transform parent, string name, Vector3 local)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		t.localPosition = local;
		return t;
	}

	[Fact]
	public void ChangeMesh_SwapsAPartBoundToTheBaseBones_RestoresIt_AndArmsTheSockets()
	{
		GChangeMeshToolkit kit = null;
		GameObject sword = null, shield = null;
		Host.Build(() =>
		{
			kit = new GameObject("Toolkit").AddComponent<GChangeMeshToolkit>();
			kit.m_kBaseModel = Model("Base", "Base_Cap");
			kit.m_kTargetModel = Model("Target", "Target_Cap");
			sword = Host.MakePrefab(new GameObject("Sword"));
			shield = Host.MakePrefab(new GameObject("Shield"));
		});
		// The first Step instantiates the base prefab as "Base(Clone)".
		Host.Step();
		GameObject model = GameObject.Find("Base(Clone)");
		Assert.NotNull(model);
		GModelDataSetComp data = model.GetComponent<GModelDataSetComp>();
		Transform head = model.transform.Find("Bip/Spine/Head");

		kit.m_bPart_Cap = true;
		Host.Step();
		Transform cap = model.transform.Find("Target_Cap(Clone)");
		Assert.NotNull(cap);
		Assert.Null(model.transform.Find("Base_Cap"));
		Assert.Same(cap.gameObject, data.kPart_Cap);
		// The swapped-in cap sits under the model, replaces Base_Cap in the data, and its single
		// bone is the instance's Head, not the target prefab's.
		Assert.Same(head, Assert.Single(cap.GetComponent<SkinnedMeshRenderer>().bones));

		kit.m_bPart_Cap = false;
		Host.Step();
		cap = model.transform.Find("Base_Cap(Clone)");
		Assert.NotNull(cap);
		Assert.Null(model.transform.Find("Target_Cap(Clone)"));
		Assert.Same(cap.gameObject, data.kPart_Cap);
		Assert.Same(head, Assert.Single(cap.GetComponent<SkinnedMeshRenderer>().bones));
		// Restoring brings back a Base_Cap clone bound to the same Head. Only one
		// GModelDataSetComp means the swaps left no extra model instance behind.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GModelDataSetComp)));

		kit.m_kMainWeaponObj = sword; kit.m_kShieldObj = shield;
		Host.Step();
		Transform kSword = data.kMainWpSocket.transform.Find("Sword(Clone)"), kShield = data.kShieldSocket.transform.Find("Shield(Clone)");
		Assert.NotNull(kSword); Assert.NotNull(kShield);
		// The model sits at the origin, so each clone's world position equals its socket's
		// position.
		Near(new Vector3(0.5f, 1, 0), kSword.position);
		Near(new Vector3(-0.4f, 1.2f, 0), kShield.position);
		// No sub weapon is set, so that socket stays empty.
		Assert.Equal(0, data.kSubWpSocket.transform.childCount);
	}

	[Fact]
	public void ChangeMesh_ArmsAWeaponSetBeforeTheBase_KeepsNoUnusedPart_ReappliesAllOnANewBase()
	{
		GChangeMeshToolkit kit = null;
		GameObject bare = null;
		Host.Build(() =>
		{
			kit = new GameObject("Toolkit").AddComponent<GChangeMeshToolkit>();
			kit.m_kTargetModel = Model("Target", "Target_Cap");
			kit.m_kMainWeaponObj = Host.MakePrefab(new GameObject("Sword"));
			bare = Model("Bare", "Bare_Cap");
			bare.GetComponent<GModelDataSetComp>().kPart_Cap = null;
		});
		Func<string, string, Transform> At = (model, path) => GameObject.Find(model).transform.Find(path);
		Host.Step();
		// The sword is set before any base exists. It must still be armed once a base appears.
		kit.m_kBaseModel = bare;
		Host.Step();
		Assert.NotNull(At("Bare(Clone)", "Bip/Hand_R/Sword(Clone)"));

		// The bare model has no cap to swap, so the target's cap is not kept.
		kit.m_bPart_Cap = true;
		Host.Step();
		// The bare model has no cap in its data, so no Target_Cap clone is kept anywhere.
		Assert.Null(GameObject.Find("Target_Cap(Clone)"));

		kit.m_kBaseModel = Model("Base", "Base_Cap");
		Host.Step();
		// A new base gets every current setting again: the sword and the target cap, with Base_Cap
		// gone.
		Assert.NotNull(At("Base(Clone)", "Bip/Hand_R/Sword(Clone)"));
		Assert.NotNull(At("Base(Clone)", "Target_Cap(Clone)"));
		Assert.Null(At("Base(Clone)", "Base_Cap"));
	}

	static GJoystick Pad(GJoystick.eJoysticType eType, Rect inset, Vector3 pos)
	{
		GJoystick pad = null;
		Host.Build(() =>
		{
			GameObject go = new GameObject("Pad");
			go.transform.position = pos;
			GUITexture tex = go.AddComponent<GUITexture>();
			tex.texture = new Texture2D();
			tex.pixelInset = inset;
			pad = go.AddComponent<GJoystick>();
			pad.m_eTouchPadType = eType;
		});
		// One Step lets the joystick set itself up before touches arrive.
		Host.Step();
		return pad;
	}

	[Fact]
	public void Joystick_TouchPadMode_GivesPositionAndDownPressingUp()
	{
		GJoystick pad = Pad(GJoystick.eJoysticType.eJoyType_TouchPad, new Rect(-50, 60, 125, 125), new Vector3(0.15f, 0.15f, 0));
		// x0 and y0 are the pad's screen corner: the inset offset plus its position as a fraction
		// of the screen.
		float x0 = -50 + 0.15f * Screen.width, y0 = 60 + 0.15f * Screen.height;
		Func<GJoystick.eScreenTouchStatus> status = () => { pad.CheckScreenTouchStatus(); return pad.eCurSTStatus; };

		// x0+130 lies past the 125-wide rect, so this touch does not count.
		Host.Touch(TouchPhase.Began, x0 + 130, y0 + 10); Host.Step();
		Assert.False(pad.IsFingerDown());
		Host.Touch(TouchPhase.Ended, x0 + 130, y0 + 10); Host.Step();

		Host.Touch(TouchPhase.Began, x0 + 20, y0 + 20); Host.Step();
		Assert.Equal(GJoystick.eScreenTouchStatus.eSTS_Down, status());
		Assert.Equal(new Vector2(x0 + 20, y0 + 20), pad.m_vTouchPos);
		Host.Touch(TouchPhase.Moved, x0 + 45, y0 + 200); Host.Step();
		Assert.Equal(GJoystick.eScreenTouchStatus.eSTS_Pressing, status());
		Assert.Equal(new Vector2(x0 + 45, y0 + 200), pad.m_vTouchPos);
		// The drag started inside, so it stays Pressing after leaving the rect. x is 25/62.5 =
		// 0.4, from the 25 moved over half the width. y is 180/62.5 = 2.88, capped at 1.
		Near(new Vector3(25f / 62.5f, 1f, 0), pad.m_vPosition);
		Host.Touch(TouchPhase.Ended, x0 + 45, y0 + 200); Host.Step();
		Assert.Equal(GJoystick.eScreenTouchStatus.eSTS_Up, status());
		Assert.Equal(new Vector2(x0 + 45, y0 + 200), pad.m_vTouchPos);
		Host.Step();
		// Up lasts one frame; the Step after it gives None.
		Assert.Equal(GJoystick.eScreenTouchStatus.eSTS_None, status());
	}

	[Fact]
	public void Joystick_SpriteJoystickMode_GivesTheDirectionInItsTouchZone()
	{
		GJoystick pad = null;
		Host.Build(() =>
		{
			GameObject go = new GameObject("Pad");
			go.AddComponent<SpriteRenderer>().sprite = new Sprite();
			pad = go.AddComponent<GJoystick>();
			pad.IsSprite = true;
			pad.m_rcDefault = new Rect(100, 100, 100, 100);
		});
		Host.Step();
		Host.Touch(TouchPhase.Began, 175, 150); Host.Step();
		// The zone spans 100 to 200, with its centre at 150 and half-size 50. A touch 25 right of
		// centre gives 0.5, and 250 up is capped at 1.
		Near(new Vector3(0.5f, 0, 0), pad.m_vPosition);
		Host.Touch(TouchPhase.Moved, 150, 400); Host.Step();
		Near(new Vector3(0, 1, 0), pad.m_vPosition);
	}

	[Fact]
	public void Joystick_JoystickMode_GivesThePadsDirectionAndStrength()
	{
		GJoystick pad = Pad(GJoystick.eJoysticType.eJoyType_Joystic, new Rect(0, 0, 100, 100), new Vector3(0.1f, 0.1f, 0));
		float cx = 0.1f * Screen.width + 50, cy = 0.1f * Screen.height + 50;

		Host.Touch(TouchPhase.Began, cx + 25, cy); Host.Step();
		// The pad's centre is its corner plus 50. A touch 25 to the right gives 0.5.
		Near(new Vector3(0.5f, 0, 0), pad.m_vPosition);
		// Dragged far past the pad's edge: full strength, straight up.
		Host.Touch(TouchPhase.Moved, cx, cy + 300); Host.Step();
		Near(new Vector3(0, 1, 0), pad.m_vPosition);
		Assert.True(pad.IsJoystickMoving());
		Host.Touch(TouchPhase.Ended, cx, cy + 300); Host.Step();
		Assert.False(pad.IsJoystickMoving());
	}
}
