/*
 * Checks what a race track's level set-up does with marker objects. Each marker gives its parent a
 * collider, tag, layer or component and is then removed. Parents are collected into the race
 * controller's lists in name order. Checkpoints are linked into a loop, and slow devices drop the
 * dynamic props. The tests use RaceTests.Race, which loads a race, and read GameController's lists
 * and the scene objects.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class LevelParserTests
{
	/// <summary>
	/// Turns a controller list into its objects' names so that the order can be compared.
	/// </summary>
	static string[] Names(ArrayList list)
	{
		string[] names = new string[list.Count];
		for(int i = 0 ; i < list.Count ; i++)
		{
			names[i] = ((GameObject)list[i]).name;
		}
		return names;
	}
	
	[Fact]
	public void MarkersGiveTheirParentsTheirPartInNameOrderAndGoAway()
	{
		using (Game game = RaceTests.Race())
		{
			game.Do("wait 0.1");
			GameController race = GameController.GetInstance();
			
			GameObject checkpoint = Game.Find("checkpoint_02");
			// A checkpoint gets a trigger box, a CheckPoint component and its own tag and layer.
			Assert.True(checkpoint.collider is BoxCollider && checkpoint.collider.isTrigger);
			Assert.NotNull(checkpoint.GetComponent<CheckPoint>());
			Assert.Equal("CheckPoint", checkpoint.tag);
			Assert.Equal(12, checkpoint.layer);
			
			// Lists are filled in name order, not in the scene's order.
			Assert.Equal(new[] { "lap_point_01", "lap_point_02", "lap_point_03" }, Names(race.LapPointList));
			Assert.True(Game.Find("lap_point_02").collider.isTrigger);
			Assert.Equal(21, Game.Find("lap_point_02").layer);
			
			Assert.Equal(new[] { "replay_cam_01", "replay_cam_02", "replay_cam_03", "replay_cam_04" }, Names(race.ReplayPointList));
			GameObject replayCam = Game.Find("replay_cam_03");
			Assert.Equal("replayCam", replayCam.tag);
			Assert.Equal(15, replayCam.layer);
			// Replay cameras start disabled, so none of them renders until it is chosen.
			Assert.False(replayCam.camera.enabled);
			Assert.Equal(15f, replayCam.camera.fieldOfView);
			Assert.Equal(new Vector3(120f, 8f, 130f), replayCam.transform.position);
			
			Assert.Equal(new[] { "preview_cam_01", "preview_cam_02" }, Names(race.IntroPointList));
			Assert.Equal(8, Game.Find("spawn_02").layer);
			
			GameObject zone = Game.Find("drift_zone");
			Assert.True(zone.collider is MeshCollider && zone.collider.isTrigger);
			Assert.Equal(13, zone.layer);
			Assert.Equal(18, Game.Find("gravel").layer);
			Assert.True(Game.Find("run_off").collider.isTrigger);
			Assert.Equal(19, Game.Find("run_off").layer);
			GameObject wall = Game.Find("tyre_wall");
			Assert.True(wall.collider is BoxCollider && !wall.collider.isTrigger);
			Assert.Equal("collision", wall.tag);
			Assert.True(Game.Find("env_mesh").collider is MeshCollider);
			
			GameObject cone = Game.Find("cone_01");
			Assert.Equal(1f, cone.rigidbody.mass);
			Assert.Equal(20, cone.layer);
			
			// None of the marker objects is left once their parents are set up.
			foreach(string marker in new[] { "start_position", "checkpoint_trigger", "status_trigger", "replay_camera", "preview_camera", "spawn_location", "stopfall_trigger", "box_collider", "rigidbody_light" })
			{
				Assert.Null(Game.Find(marker));
			}
			
			// The controller keeps the "start" object as the player's start, and the player car is
			// placed at (0, 0, -3).
			Assert.Same(Game.Find("start"), race.PlayerStartGO);
			Assert.Equal(new Vector3(0f, 0f, -3f), Game.Find("player_car").transform.position);
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void CheckpointsChainInNameOrderTowardsTheNextAndTheLastBackToTheFirst()
	{
		using (Game game = RaceTests.Race())
		{
			CheckPoint[] points = new CheckPoint[4];
			for(int i = 0 ; i < 4 ; i++)
			{
				points[i] = Game.Find<CheckPoint>("checkpoint_0" + (i + 1));
			}
			// Each checkpoint points to the next by name, and the last one wraps round to the
			// first.
			Assert.Same(points[1], points[0].nextCheckPoint);
			Assert.Same(points[2], points[1].nextCheckPoint);
			Assert.Same(points[3], points[2].nextCheckPoint);
			Assert.Same(points[0], points[3].nextCheckPoint);
			// Each direction is a unit vector along the track at that checkpoint, turning a
			// quarter turn at each one: +z, +x, -z, -x.
			Assert.Equal(new Vector3(0f, 0f, 1f), points[0].trackDirection);
			Assert.Equal(new Vector3(1f, 0f, 0f), points[1].trackDirection);
			Assert.Equal(new Vector3(0f, 0f, -1f), points[2].trackDirection);
			Assert.Equal(new Vector3(-1f, 0f, 0f), points[3].trackDirection);
			// Laps are counted at the first checkpoint.
			Assert.Same(points[0].gameObject, GameController.GetInstance().lapGo);
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void SlowDevicesDropTheDynamicProps()
	{
		// The slow-device class drops the "dynamic" group with its props, such as the cone, but
		// keeps checkpoints.
		using (Game game = RaceTests.Race(0f, DeviceClass.SlowDevice))
		{
			Assert.Null(Game.Find("dynamic"));
			Assert.Null(Game.Find("cone_01"));
			Assert.NotNull(Game.Find("checkpoint_01"));
			Assert.Equal("", game.Errors);
		}
	}
}
