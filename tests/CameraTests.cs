/*
 * Drives the map_01 camera through its semi-auto, free and full-control modes and through level
 * messages, the die_fall zone and the cam hider wall. Keys are held and released through Run
 * commands, and the camera is moved with the cam_target and cam_constrain_loc messages. Level can
 * write game options into save_pref.xml before loading. Headings are compared on the flat plane
 * through Yaw and Off, and tilt through Pitch.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The camera (camera.cs on cam_offset) in map_01. The level pins it to cam_pos.001 at init until the 2 s start
/// hold ends.</summary>
public class CameraTests : Play
{
	camera cam;
	rayman ray;
	Transform center;

	void Level(string gameOptions = null, float wait = 2.5f)
	{
		Start();
		// This is written before Load, so the level finds the options when it starts. With null,
		// no file is written.
		if (gameOptions != null) File.WriteAllText(Save("save_pref.xml"), "<xml><game_options>" + gameOptions + "</game_options></xml>");
		Load("map_01");
		cam = Find("cam_offset").GetComponent<camera>();
		ray = Find("rayman").GetComponent<rayman>();
		center = Find("raym_center").transform;
		Wait(wait);
	}
	Vector3 Cam { get { return cam.transform.position; } }
	/// <summary>
	/// This is the heading around the vertical axis, with y ignored: (0,0,1) gives 0°, and (1,0,0)
	/// gives atan2(1,0) = 90°.
	/// </summary>
	static float Yaw(Vector3 v) { return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg; }
	/// <summary>Degrees from the direction d to the camera's flat view.</summary>
	float Off(Vector3 d) { return Mathf.Abs(Mathf.DeltaAngle(Yaw(d), Yaw(cam.transform.forward))); }
	/// <summary>
	/// localEulerAngles.x lies in 0..360. DeltaAngle from 0 turns 320 into -40, so the tilt limits
	/// can be checked as signed degrees.
	/// </summary>
	float Pitch { get { return Mathf.DeltaAngle(0f, cam.transform.localEulerAngles.x); } }
	void Walk(string key, float s) { Run("down " + key); Wait(s); Run("up " + key); }

	[Fact]
	public void SemiAutoSwingsBehindThePlayerAfterTwoIdleSecondsOrAtOnceTowardACamTarget()
	{
		Level();
		Run("console teleport 1");
		Walk("RightArrow", 0.5f);	// the player turns a quarter to the right
		Wait(1.5f);
		// 1.5 s of idling is under the two idle seconds, so the camera must still be well off the
		// player's heading. After 3 s more it must be behind the player.
		Assert.True(Off(ray.transform.forward) > 60, "aligned early: " + Off(ray.transform.forward));
		Wait(3f);
		Assert.True(Off(ray.transform.forward) < 10, "not behind: " + Off(ray.transform.forward));

		Run("press E");	// orbit input restarts the idle count
		Wait(0.2f);
		cam.SendMessage("cam_target", "teleport.009");
		Wait(1.5f);
		// The aim runs from a point auto_look units behind the player to the target.
		Vector3 aim = Find("teleport.009").transform.position - (ray.transform.position - ray.transform.forward * cam.auto_look);
		Assert.True(Off(aim) < 10, "not toward the target: " + Off(aim));
	}

	[Fact]
	public void FreeModeFromTheOptionsOrbitsWithTheKeysAndNeverRealigns()
	{
		Level("<cam_mode>1</cam_mode>");
		Assert.Equal(1, cam.camMode);
		Run("console teleport 1");
		Wait(1f);
		float yaw = Yaw(Cam - center.position);
		Walk("E", 0.3f);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(yaw, Yaw(Cam - center.position))) > 30, "E did not orbit");
		Walk("RightArrow", 0.5f);
		float off = Off(ray.transform.forward);
		Wait(4f);
		// The turn must leave the view over 45° off the heading. That offset must then hold within
		// 5° for 4 s.
		Assert.True(off > 45 && Mathf.Abs(Off(ray.transform.forward) - off) < 5, "realigned: " + off + " -> " + Off(ray.transform.forward));
	}

	[Fact]
	public void FullControlOrbitsTiltsBetweenTheLimitsAndKeepsItsOffset()
	{
		Level();
		cam.camMode = 2;
		cam.sensitivity = 1;
		// The empty secondary key never reads as pressed, because cInput ignores empty key
		// strings.
		cInput.ChangeKey("cam_up", "W", "");	// the mouse keys of full control cannot be pressed here
		cInput.ChangeKey("cam_down", "S", "");
		Run("console teleport 1");
		Wait(1.5f);
		float yaw = Yaw(Cam - center.position);
		Walk("A", 0.5f);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(yaw, Yaw(Cam - center.position))) > 30, "A did not orbit");
		Walk("W", 3f);	// y inverted by default: up lowers the camera
		// Holding each key for seconds drives the tilt into the lower and then the upper limit,
		// which these ranges bracket.
		Assert.InRange(Pitch, -45f, -39f);
		Walk("S", 4f);
		Assert.InRange(Pitch, 69f, 75f);

		Vector3 offset = Cam - center.position;
		ray.transform.position += new Vector3(10, 0, 0);
		// After a single frame, the camera must already have kept its offset from the moved player
		// within 0.5.
		Wait(Program.FrameTime);
		Assert.True((Cam - center.position - offset).magnitude < 0.5f, "offset " + offset + " -> " + (Cam - center.position));
	}

	[Fact]
	public void TheStartPinHoldsUntilTheStartHoldEndsAndConstrainLocPinsTheCameraUntilFree()
	{
		// 1.5 s is still inside the 2 s hold, so the camera must sit exactly on the pin.
		Level(null, 1.5f);
		Vector3 pin = Find("cam_pos.001").transform.position;
		Assert.Equal(pin, Cam);
		Wait(1f);
		Walk("UpArrow", 2f);
		Assert.True(Cam.z > pin.z + 5 && (Cam - center.position).magnitude < 30, "the camera at " + Cam);
		cam.SendMessage("cam_constrain_loc", "teleport.006");
		Wait(0.5f);
		Assert.Equal(Find("teleport.006").transform.position, Cam);
		// "free" releases the pin, and the camera returns to within 30 of the player.
		cam.SendMessage("cam_constrain_loc", "free");
		Wait(1f);
		Assert.True((Cam - center.position).magnitude < 30, "still away at " + Cam);
	}

	[Fact]
	public void ADieFallFreezesTheCamera()
	{
		Level();
		Run("console teleport 4");	// the bottom of the pit, in the die_fall zone
		Wait(0.2f);
		Assert.True(cam.die_fall);
		Vector3 at = Cam;
		Quaternion rot = cam.transform.rotation;
		float y = ray.transform.position.y;
		Wait(0.5f);
		Assert.True(ray.transform.position.y < y - 2, "the player did not fall");
		// While the player drops over 2 units, the position and the rotation stay exactly as they
		// were.
		Assert.Equal(at, Cam);
		Assert.Equal(rot, cam.transform.rotation);
	}

	[Fact]
	public void WalkingPastTheCamHiderWallSoItHidesThePlayerPullsTheCameraInFrontOfIt()
	{
		Level();
		float wall = Find("cam_hider_wall_01").transform.position.z;
		Walk("UpArrow", 2.8f);	// along the path, past the wall beside it
		Assert.True(Cam.z < wall - 0.5f && cam.currentDistance > 20, "the camera at " + Cam);
		Walk("RightArrow", 0.8f);	// behind the wall, seen from the camera
		// The distance shrinks from over 20 to under 11 once the wall stands between the camera
		// and the player.
		Assert.True(Cam.z > wall && cam.currentDistance < 11, "the camera at " + Cam);
	}

	[Fact]
	public void OrbitingNearTheMessageTriggersKeepsTheCameraAtItsDistance()
	{
		Level();
		// The player is placed directly, not by teleport.
		ray.transform.position = new Vector3(-30, 0, -15);	// beside message_trigger_short
		Wait(3f);
		for (int i = 0; i < 10; i++)
		{
			Vector3 at = Cam;
			Walk("A", 0.15f);
			Wait(0.3f);
			Assert.True((Cam - at).magnitude > 5, "no orbit");
			// Over ten short orbit steps, each one moving the camera over 5 units, the distance
			// must stay between 19.5 and 21.
			Assert.InRange(cam.currentDistance, 19.5f, 21f);
		}
	}
}
