/*
 * Prepares a loaded level by walking the whole transform tree that contains the "environment"
 * object and turning marker children into colliders, triggers, rigidbodies, cameras and registered
 * points. setupLevel stores its arguments, may delete the "dynamic" subtree, runs the recursive
 * walk, then sorts GameController's intro, replay and lap point lists by object name. A marker is
 * a child whose lowercase name contains a keyword, and its handler configures the marker's parent
 * and usually destroys the marker. setupCheckpoints is a separate call that links every CheckPoint
 * component in the scene, including those setupCheckPoint adds during the walk, into a
 * name-ordered ring.
 */
using System.Collections;
using UnityEngine;

public class LevelParser : MonoBehaviour
{
	
		private Object myParent;

		private string levelName;

		public void  setupLevel (Object aParent, string aLevelName)
		{
				myParent = aParent;
				levelName = aLevelName;
		
				Transform root = GameObject.Find ("environment").transform;
				// Climbs from the environment object to the top of its hierarchy, so the walk
				// covers every sibling subtree under that root and not just the environment
				// branch.
				root = root.root;
			
				// Only fast and medium devices keep the "dynamic" subtree; slow devices and any
				// other class lose it.
				if (CONST.DEVICE_CLASS == DeviceClass.FastDevice || CONST.DEVICE_CLASS == DeviceClass.MediumDevice) {
						RemoveDynamic (root, false);
				} else if (CONST.DEVICE_CLASS == DeviceClass.SlowDevice) {
						RemoveDynamic (root, true);
				} else {
						RemoveDynamic (root, true);
				}
		
		
				iterate (root);
		
				// Name order decides the order of the points and is a string comparison, not a
				// numeric one: "cam_10" sorts before "cam_2".
				ArrayList pointList = GameController.GetInstance ().IntroPointList;
				pointList.Sort (new GameObjectSorter ());
				
				pointList = GameController.GetInstance ().ReplayPointList;
				pointList.Sort (new GameObjectSorter ());
		
				pointList = GameController.GetInstance ().LapPointList;	
				pointList.Sort (new GameObjectSorter ());
		}
	
		/// <summary>
		/// DestroyImmediate removes the "dynamic" child at once rather than at frame end, so the
		/// walk that follows never visits or sets up anything inside it.
		/// </summary>
		private void RemoveDynamic (Transform rootT, bool removeIt)
		{
				if (removeIt) {
						GameObject dynamicObject = GameUtil.FindChildByName (rootT.gameObject, "dynamic");
						DestroyImmediate (dynamicObject);
				}
		}

		/// <summary>
		/// Sorts checkpoints by name and points each one at the next, with the last wrapping to the
		/// first, so A, B, C becomes A→B, B→C, C→A; trackDirection is the unit vector toward the
		/// next checkpoint.
		/// </summary>
		public void  setupCheckpoints ()
		{
				CheckPoint[] Checkpoints = FindObjectsOfType (typeof(CheckPoint)) as CheckPoint[];
				ArrayList checkpointList = new ArrayList (Checkpoints);
			
				checkpointList.Sort (new myMonsterSorter ());
			
				// Stops one short of the end because each step needs a successor; the wrap-around
				// for the last checkpoint is done below.
				for (int i = 0; i < checkpointList.Count-1; i++) {
						CheckPoint cpTemp = checkpointList [i] as CheckPoint;
						CheckPoint nextCp = checkpointList [i+1] as CheckPoint;
						cpTemp.nextCheckPoint = nextCp;
						cpTemp.trackDirection = (nextCp.transform.position - cpTemp.transform.position).normalized;
			
				}
		
				// A single checkpoint gets no ring link and keeps whatever nextCheckPoint and
				// trackDirection it already had.
				if (checkpointList.Count > 1) {
						CheckPoint cp = checkpointList [checkpointList.Count-1] as CheckPoint;
						CheckPoint nCp = checkpointList [0] as CheckPoint;
						cp.nextCheckPoint = nCp;	
						cp.trackDirection = (nCp.transform.position - cp.transform.position).normalized;
				}
			
				// Needs at least one CheckPoint in the scene; the first by name becomes
				// GameController's lapGo.
				CheckPoint cpfirst = checkpointList [0] as CheckPoint;
				GameController.GetInstance ().lapGo = cpfirst.gameObject;
		}

		/// <summary>
		/// Orders GameObjects by name, ignoring case; every element must be a GameObject or the
		/// cast throws.
		/// </summary>
		public class GameObjectSorter : IComparer
		{

				int IComparer.Compare (System.Object x, System.Object y)
				{
						return ((new CaseInsensitiveComparer ()).Compare (((GameObject)x).name, ((GameObject)y).name));
				}
		}

		/// <summary>
		/// Each keyword is tested independently, so one name can fire several handlers. Handlers
		/// that use Destroy only remove the marker at frame end, so the loop below still recurses
		/// into its children.
		/// </summary>
		private void  iterate (Transform t)
		{
		
				string name = t.name.ToLower ();
		
				if (name.IndexOf ("switch_collider") > -1) {
						createSwitchCollider (t);
				}
		
				if (name.IndexOf ("replay_camera") > -1) {
						setupReplayPoint (t);
				}
		
				if (name.IndexOf ("preview_camera") > -1) {
						setupIntroPoint (t);
				}
		
				if (name.IndexOf ("spawn_location") > -1) {
						setupSpawnPoint (t);
				}
		
				if (name.IndexOf ("checkpoint_trigger") > -1) {
						setupCheckPoint (t);
				}
				
				// createBoxCollider puts the parent's new collider on layer 8; these lines then
				// make it a trigger and move the parent to layer 19.
				if (name.IndexOf ("stopfall_trigger") > -1) {
						createBoxCollider (t);
						t.parent.collider.isTrigger = true;
						t.parent.gameObject.layer = 19;
				}	
				
				// The returned collider is turned into a trigger and the parent moves from layer 8
				// to 13; the marker object is not destroyed here.
				if (name.IndexOf ("zone_trigger") > -1) {
						MeshCollider col = createMeshCollider (t);
						col.isTrigger = true;
						t.parent.gameObject.layer = 13;
				}
			
				if (name.IndexOf ("ditch_trigger") > -1) {
						MeshCollider col = createMeshCollider (t);
						col.isTrigger = true;
						t.parent.gameObject.layer = 18;
				}
		
				if (name.IndexOf ("status_trigger") > -1) {
						setupLapPoint (t);
				}
		
				if (name.IndexOf ("box_collider") > -1) {
						createBoxCollider (t);
				}
				
				if (name.IndexOf ("rigidbody_light") > -1) {
						setupLightRB (t);
				}

				if (name.IndexOf ("rigidbody_medium") > -1) {
						setupMediumRB (t);
				}
			
				if (name.IndexOf ("rigidbody_heavy") > -1) {
						setupHeavyRB (t);
				}

				// Adds a solid mesh collider and renames the parent; as with the trigger markers,
				// the marker itself is kept.
				if (name.IndexOf ("mesh_collider") > -1) {
						createMeshCollider (t);
						t.parent.name = "env_mesh";
				}
		
				if (name.IndexOf ("start_position") > -1) {
						createPlayer (t);
				}
		
				foreach(Transform child in t) {
						iterate (child);
				}
		}
	
		private void  setupLightRB (Transform t)
		{
				// Light, medium and heavy props differ only in mass and drag: 1/1, 5/0.5 and
				// 100/1.
				t.parent.gameObject.AddComponent ("BoxCollider");
				t.parent.gameObject.tag = "collision";  
				t.parent.gameObject.layer = 20;
			
				Rigidbody rb = t.parent.gameObject.AddComponent (typeof(Rigidbody)) as Rigidbody;
				rb.mass = 1;
				rb.drag = 1;
			
				// Only the marker is removed; the parent stays as the physics prop on layer 20.
				Destroy (t.gameObject);
		}
	
		private void  setupMediumRB (Transform t)
		{
				t.parent.gameObject.AddComponent ("BoxCollider");
				t.parent.gameObject.tag = "collision";  
				t.parent.gameObject.layer = 20;

				t.parent.gameObject.AddComponent (typeof(Rigidbody));
				t.parent.rigidbody.mass = 5;
				t.parent.rigidbody.drag = 0.5f;
			
				Destroy (t.gameObject);
		}

		private void  setupHeavyRB (Transform t)
		{
				t.parent.gameObject.AddComponent ("BoxCollider");
				t.parent.gameObject.tag = "collision";  
				t.parent.gameObject.layer = 20;

				t.parent.gameObject.AddComponent (typeof(Rigidbody));
				t.parent.rigidbody.mass = 100;
				t.parent.rigidbody.drag = 1;
			
				Destroy (t.gameObject);
		}

		/// <summary>
		/// Turns the parent into a disabled camera that copies the main camera's settings and gets
		/// its field of view from the "ReplayCamFov" preference, defaulting to
		/// CONST.REPLAY_CAM_FOV; ReplayCameraController later picks these up by the "replayCam"
		/// tag.
		/// </summary>
		private void  setupReplayPoint (Transform t)
		{
				t.parent.gameObject.tag = "replayCam";
				t.parent.gameObject.layer = 15;
		
				// The pose is saved first because Camera.CopyFrom also copies the main camera's
				// transform; the two assignments after it put the camera back where the parent
				// was.
				Vector3 pos = t.parent.transform.position;
				Quaternion rot = t.parent.transform.rotation;
		
				Camera camera = t.parent.gameObject.AddComponent ("Camera") as Camera;
				camera.CopyFrom (Camera.main);
				camera.transform.position = pos;
				camera.transform.rotation = rot;
				camera.enabled = false;
				camera.fieldOfView = PlayerPrefs.GetInt ("ReplayCamFov", CONST.REPLAY_CAM_FOV);
			
				if (t.parent.renderer) {
						t.parent.renderer.enabled = false;
				}
				GameController.GetInstance ().AddReplayPoint (t.parent.gameObject);
				Destroy (t.gameObject);
		}
	
		/// <summary>
		/// Hides the parent and registers it as an intro point; setupLevel sorts these by name
		/// after the walk.
		/// </summary>
		private void  setupIntroPoint (Transform t)
		{
				t.parent.gameObject.tag = "collision";
				t.parent.gameObject.layer = 8;
		
				if (t.parent.renderer) {
						t.parent.renderer.enabled = false;
				}
				GameController.GetInstance ().AddIntroPoint (t.parent.gameObject);
				Destroy (t.gameObject);
		}

		private void  setupSpawnPoint (Transform t)
		{
				t.parent.gameObject.tag = "collision";
				t.parent.gameObject.layer = 8;
		
				if (t.parent.renderer) {
						t.parent.renderer.enabled = false;
				}
				GameController.GetInstance ().AddSpawnPoint (t.parent.gameObject);
				Destroy (t.gameObject);
		}

		/// <summary>
		/// Makes the parent a trigger box carrying a CheckPoint component; setupCheckpoints finds
		/// and links these later.
		/// </summary>
		private void  setupCheckPoint (Transform t)
		{
				BoxCollider tBox = t.parent.gameObject.AddComponent (typeof(BoxCollider)) as BoxCollider;
				tBox.isTrigger = true;
				t.parent.gameObject.AddComponent ("CheckPoint");
			
				t.parent.gameObject.tag = "CheckPoint";
				t.parent.gameObject.layer = 12;
			
				if (t.parent.renderer) {
						t.parent.renderer.enabled = false;
				}
				
				Destroy (t.gameObject);
		}
	
		/// <summary>
		/// Unlike checkpoints, lap points get no component but are registered with GameController
		/// and sorted by name in setupLevel.
		/// </summary>
		private void  setupLapPoint (Transform t)
		{		
				BoxCollider tBox = t.parent.gameObject.AddComponent (typeof(BoxCollider)) as BoxCollider;
				tBox.isTrigger = true;
				t.parent.gameObject.layer = 21;
		
				if (t.parent.renderer) {
						t.parent.renderer.enabled = false;
				}
		
				GameController.GetInstance ().AddLapPoint (t.parent.gameObject);
				Destroy (t.gameObject);
		}

		/// <summary>
		/// Returns the new collider so trigger markers can set isTrigger on it; unlike
		/// createBoxCollider it leaves the marker in place.
		/// </summary>
		private MeshCollider createMeshCollider (Transform t)
		{
				MeshCollider meshCollider = t.parent.gameObject.AddComponent ("MeshCollider") as MeshCollider;
				t.parent.gameObject.tag = "collision";
				t.parent.gameObject.layer = 8;
			
				if (t.parent.renderer) {
						t.parent.renderer.enabled = false;
				}
				
				return meshCollider;
		}

		private void  createBoxCollider (Transform t)
		{
				t.parent.gameObject.AddComponent ("BoxCollider");
				t.parent.gameObject.tag = "collision";
				t.parent.gameObject.layer = 8;
			
				if (t.parent.renderer) {
						t.parent.renderer.enabled = false;
				}
				
				Destroy (t.gameObject);
		}

		/// <summary>
		/// Same as a mesh collider, but tagged "switchcollision" and with the marker destroyed.
		/// </summary>
		private void  createSwitchCollider (Transform t)
		{
				t.parent.gameObject.AddComponent ("MeshCollider");
				t.parent.gameObject.tag = "switchcollision";
				t.parent.gameObject.layer = 8;
			
				if (t.parent.renderer) {
						t.parent.renderer.enabled = false;
				}
				Destroy (t.gameObject);
		}
	
		/// <summary>
		/// Records the parent as the player's start object and only hides it; no collider is added.
		/// </summary>
		private void  createPlayer (Transform t)
		{
				GameController.GetInstance ().PlayerStartGO = t.parent.gameObject;
			
				if (t.parent.renderer) {
						t.parent.renderer.enabled = false;
				}
				Destroy (t.gameObject);
		}

		/// <summary>
		/// Same case-insensitive name order as GameObjectSorter, but for CheckPoint components.
		/// </summary>
		public class myMonsterSorter : IComparer
		{
				int IComparer.Compare (System.Object x, System.Object y)
				{
						return ((new CaseInsensitiveComparer ()).Compare (((CheckPoint)x).name, ((CheckPoint)y).name));
				}
		}
}
