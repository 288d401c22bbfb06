// The car selection scene: the garage that CarSelectionController finds by name (the lightmapped
// walls, props, road and fencing, the camera marker on its editor-only mesh, the turning platform
// that carries the eleven cars, each a mesh with its own renderer) and the screen's controller.
using UnityEngine;

public static partial class SceneTable
{
	static partial void CarSelection()
	{
		GameObject garage = new GameObject("garage");
		GarageMesh("walls_mesh", garage.transform);
		GarageMesh("props_0001_mesh", garage.transform);
		GarageMesh("road_mesh", garage.transform);
		GarageMesh("fencing_mesh", garage.transform);
		
		GameObject marker = new GameObject("camera_marker");
		marker.transform.parent = GarageMesh("camera_marker_mesh", garage.transform).transform;
		
		GameObject platform = GarageMesh("platform_mesh", garage.transform);
		string[] cars = {
			"silvia_mesh", "pontiacgto_mesh", "impreza_mesh", "supra_mesh", "skyline_mesh", "mustang_mesh",
			"350z_mesh", "mazda_mesh", "corolla_mesh", "sky_mesh", "porsche_mesh"
		};
		foreach(string car in cars)
		{
			GarageMesh(car, platform.transform);
		}
		
		Script<CarSelectionController>("CarSelection");
	}
	
	static GameObject GarageMesh(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<Renderer>();
		return go;
	}
}
