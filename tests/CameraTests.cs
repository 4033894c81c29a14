using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The camera (camera.cs on cam_offset) in map_01. The level pins it to cam_pos.001 at init; `console teleport`
/// releases it.</summary>
public class CameraTests : Play
{
	camera cam;
	rayman ray;
	Transform center;

	void Level(string gameOptions = null)
	{
		Start();
		if (gameOptions != null) File.WriteAllText(Save("save_pref.xml"), "<xml><game_options>" + gameOptions + "</game_options></xml>");
		Load("map_01");
		cam = Find("cam_offset").GetComponent<camera>();
		ray = Find("rayman").GetComponent<rayman>();
		center = Find("raym_center").transform;
		Wait(2.5f);
	}
	Vector3 Cam { get { return cam.transform.position; } }
	static float Yaw(Vector3 v) { return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg; }
	/// <summary>Degrees from the direction d to the camera's flat view.</summary>
	float Off(Vector3 d) { return Mathf.Abs(Mathf.DeltaAngle(Yaw(d), Yaw(cam.transform.forward))); }
	float Pitch { get { return Mathf.DeltaAngle(0f, cam.transform.localEulerAngles.x); } }
	void Walk(string key, float s) { Run("down " + key); Wait(s); Run("up " + key); }

	[Fact]
	public void SemiAutoSwingsBehindThePlayerAfterTwoIdleSecondsOrAtOnceTowardACamTarget()
	{
		Level();
		Run("console teleport 1");
		Walk("RightArrow", 0.5f);	// the player turns a quarter to the right
		Wait(1.5f);
		Assert.True(Off(ray.transform.forward) > 60, "aligned early: " + Off(ray.transform.forward));
		Wait(3f);
		Assert.True(Off(ray.transform.forward) < 10, "not behind: " + Off(ray.transform.forward));

		Run("press E");	// orbit input restarts the idle count
		Wait(0.2f);
		cam.SendMessage("cam_target", "teleport.009");
		Wait(1.5f);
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
		Assert.True(off > 45 && Mathf.Abs(Off(ray.transform.forward) - off) < 5, "realigned: " + off + " -> " + Off(ray.transform.forward));
	}

	[Fact]
	public void FullControlOrbitsTiltsBetweenTheLimitsAndKeepsItsOffset()
	{
		Level();
		cam.camMode = 2;
		cam.sensitivity = 1;
		cInput.ChangeKey("cam_up", "W", "");	// the mouse keys of full control cannot be pressed here
		cInput.ChangeKey("cam_down", "S", "");
		Run("console teleport 1");
		Wait(1.5f);
		float yaw = Yaw(Cam - center.position);
		Walk("A", 0.5f);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(yaw, Yaw(Cam - center.position))) > 30, "A did not orbit");
		Walk("W", 3f);	// y inverted by default: up lowers the camera
		Assert.InRange(Pitch, -45f, -39f);
		Walk("S", 4f);
		Assert.InRange(Pitch, 69f, 75f);

		Vector3 offset = Cam - center.position;
		ray.transform.position += new Vector3(10, 0, 0);
		Wait(Program.FrameTime);
		Assert.True((Cam - center.position - offset).magnitude < 0.5f, "offset " + offset + " -> " + (Cam - center.position));
	}

	[Fact]
	public void ConstrainLocPinsTheCameraToTheNamedObjectUntilFree()
	{
		Level();
		Vector3 pin = Find("cam_pos.001").transform.position;
		Walk("UpArrow", 1f);
		Assert.Equal(pin, Cam);
		cam.SendMessage("cam_constrain_loc", "teleport.006");
		Wait(0.5f);
		Assert.Equal(Find("teleport.006").transform.position, Cam);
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
		Assert.Equal(at, Cam);
		Assert.Equal(rot, cam.transform.rotation);
	}

	[Fact]
	public void OnlyAWallTaggedCamHiderPullsTheCameraInFrontOfIt()
	{
		Level();
		Run("console teleport 1");
		Wait(3f);
		cam.layermask = ~0;	// the level leaves the camera's layermask at Nothing
		GameObject wall = new GameObject("test_wall");	// test-only: 10 units behind the player, between it and the camera
		wall.transform.position = center.position + new Vector3(0, 0, -10);
		wall.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
		wall.tag = "floor";
		Wait(0.5f);
		Assert.True(cam.currentDistance > 18, "pulled by a floor: " + cam.currentDistance);
		wall.tag = "camHider";
		Wait(0.5f);
		Assert.True(Cam.z > wall.transform.position.z + 0.4f && cam.currentDistance < 11, "behind the wall at " + Cam);
	}
}
