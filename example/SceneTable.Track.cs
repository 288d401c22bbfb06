// The scene table's track part: every track scene is the same small made-up loop. An
// "environment" root holds the markers LevelParser reads (a marker is a child whose name holds the
// keyword; its parent becomes the checkpoint, lap point, camera, ...), the car holds the parts
// carController finds, and the scene holds the pause menu, the HUD and the race controller.
using UnityEngine;

public static partial class SceneTable
{
	/// <summary>
	/// A rectangular loop driven clockwise seen from above: the start behind the origin facing +z, up
	/// the left straight to z 150, across to x 100, down the right straight and back along z 0.
	/// </summary>
	static partial void Track(int number)
	{
		// The HUD finds the pause menu as it wakes, so the menu is there, active, first.
		Place("Prefabs/UINew/PAUSE_MENU_827");
		Script<HUDController>("HUD");
		Script<GameController>("GameController");
		
		GameObject environment = new GameObject("environment");
		
		Marker(environment, "start", new Vector3(0f, 0f, -3f), 0f, Vector3.one, "start_position");
		
		// Checkpoints chain in name order round the loop, whatever their order in the scene; each is
		// a box across the track.
		Marker(environment, "checkpoint_03", new Vector3(100f, 0f, 140f), 0f, new Vector3(30f, 10f, 6f), "checkpoint_trigger");
		Marker(environment, "checkpoint_01", new Vector3(0f, 0f, 10f), 0f, new Vector3(30f, 10f, 6f), "checkpoint_trigger");
		Marker(environment, "checkpoint_04", new Vector3(100f, 0f, 10f), 0f, new Vector3(30f, 10f, 6f), "checkpoint_trigger");
		Marker(environment, "checkpoint_02", new Vector3(0f, 0f, 140f), 0f, new Vector3(30f, 10f, 6f), "checkpoint_trigger");
		
		// Lap points, counted in name order: the line just past the start, then the far straight and
		// the right straight.
		Marker(environment, "lap_point_02", new Vector3(50f, 0f, 150f), 0f, new Vector3(4f, 10f, 30f), "status_trigger");
		Marker(environment, "lap_point_03", new Vector3(100f, 0f, 75f), 0f, new Vector3(30f, 10f, 4f), "status_trigger");
		Marker(environment, "lap_point_01", new Vector3(0f, 0f, 4f), 0f, new Vector3(30f, 10f, 4f), "status_trigger");
		
		// Spawn points at the corners, facing along the loop.
		Marker(environment, "spawn_01", new Vector3(0f, 0f, 0f), 0f, Vector3.one, "spawn_location");
		Marker(environment, "spawn_02", new Vector3(0f, 0f, 150f), 90f, Vector3.one, "spawn_location");
		Marker(environment, "spawn_03", new Vector3(100f, 0f, 150f), 180f, Vector3.one, "spawn_location");
		Marker(environment, "spawn_04", new Vector3(100f, 0f, 0f), 270f, Vector3.one, "spawn_location");
		
		Marker(environment, "replay_cam_02", new Vector3(-20f, 8f, 130f), 90f, Vector3.one, "replay_camera");
		Marker(environment, "replay_cam_01", new Vector3(-20f, 8f, 20f), 90f, Vector3.one, "replay_camera");
		Marker(environment, "replay_cam_03", new Vector3(120f, 8f, 130f), 270f, Vector3.one, "replay_camera");
		Marker(environment, "replay_cam_04", new Vector3(120f, 8f, 20f), 270f, Vector3.one, "replay_camera");
		
		Marker(environment, "preview_cam_01", new Vector3(50f, 40f, -40f), 0f, Vector3.one, "preview_camera");
		Marker(environment, "preview_cam_02", new Vector3(50f, 40f, 190f), 180f, Vector3.one, "preview_camera");
		
		// The drift zone over the first corner, the gravel outside the left straight, the run-off
		// beyond the third corner that puts a car back on the track, a tyre wall beyond the far
		// straight.
		Marker(environment, "drift_zone", new Vector3(10f, 0f, 145f), 0f, new Vector3(50f, 10f, 40f), "zone_trigger");
		Marker(environment, "gravel", new Vector3(-35f, 0f, 75f), 0f, new Vector3(30f, 10f, 90f), "ditch_trigger");
		Marker(environment, "run_off", new Vector3(110f, 0f, 185f), 0f, new Vector3(40f, 10f, 20f), "stopfall_trigger");
		Marker(environment, "tyre_wall", new Vector3(50f, 0f, 200f), 0f, new Vector3(160f, 10f, 4f), "box_collider");
		Marker(environment, "track_surface", new Vector3(50f, -1f, 75f), 0f, new Vector3(400f, 1f, 400f), "mesh_collider");
		
		// Props only the faster devices keep.
		GameObject dynamic = Child(environment, "dynamic", Vector3.zero, 0f, Vector3.one);
		Marker(dynamic, "cone_01", new Vector3(-12f, 0f, 20f), 0f, Vector3.one, "rigidbody_light");
		
		Car();
	}
	
	/// <summary>
	/// The player's car: its body and wheels, its sounds and tyre smoke, a rigidbody whose drag and
	/// angular drag let the plain physics hold carController's large forces and torques, and the
	/// recorder of its drifts. Replay cameras find it by the "player" tag.
	/// </summary>
	static void Car()
	{
		GameObject car = new GameObject("player_car");
		car.tag = "player";
		Rigidbody body = car.AddComponent<Rigidbody>();
		body.mass = 500f;
		body.drag = 0.1f;
		body.angularDrag = 10f;
		car.AddComponent<AudioSource>();
		
		Child(car, "car_body", Vector3.zero, 0f, Vector3.one);
		Child(car, "wheel_FL_mesh", new Vector3(-0.8f, 0f, 1.3f), 0f, Vector3.one);
		Child(car, "wheel_RL_mesh", new Vector3(-0.8f, 0f, -1.3f), 0f, Vector3.one);
		Child(car, "wheel_FR_mesh", new Vector3(0.8f, 0f, 1.3f), 0f, Vector3.one);
		Child(car, "wheel_RR_mesh", new Vector3(0.8f, 0f, -1.3f), 0f, Vector3.one);
		Child(car, "skidSound", Vector3.zero, 0f, Vector3.one).AddComponent<AudioSource>();
		Child(car, "blowoff_valve", Vector3.zero, 0f, Vector3.one).AddComponent<AudioSource>();
		Child(car, "idle_sound", Vector3.zero, 0f, Vector3.one).AddComponent<AudioSource>();
		Child(car, "tireSmoke", Vector3.zero, 0f, Vector3.one).AddComponent<ParticleEmitter>();
		
		car.AddComponent<carController>();
		car.AddComponent<Recorder>();
	}
	
	static GameObject Child(GameObject parent, string name, Vector3 position, float heading, Vector3 scale)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = position;
		child.transform.localEulerAngles = new Vector3(0f, heading, 0f);
		child.transform.localScale = scale;
		return child;
	}
	
	/// <summary>
	/// An object of the level with its marker child.
	/// </summary>
	static void Marker(GameObject parent, string name, Vector3 position, float heading, Vector3 scale, string marker)
	{
		GameObject go = Child(parent, name, position, heading, scale);
		Child(go, marker, Vector3.zero, 0f, Vector3.one);
	}
}
