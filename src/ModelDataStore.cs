using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ModelDataStore: MonoBehaviour {
	public static ModelDataStore inst;
	public Dictionary<string, List<string>> spaceObjectPrefabs = new Dictionary<string, List<string>>();
	
	/// <summary>
	/// Fills this instance's lists before registering; only the first instance becomes the shared
	/// one.
	/// </summary>
	public void Awake() {
		FillDictionaries();
      	if (inst == null) inst = this;
	}

	public void FillDictionaries() {
      	// Clears first so a second call cannot add a duplicate key and throw.
      	spaceObjectPrefabs.Clear();
		spaceObjectPrefabs.Add("Asteroids", GetModelPrefabs(@"Assets/Tactical/Resources", "Prefabs/SpaceObjectModels/Asteroids"));
		spaceObjectPrefabs.Add("SpaceShips", GetModelPrefabs(@"Assets/Tactical/Resources", "Prefabs/SpaceObjectModels/SpaceShips"));
	}

	/// <summary>
	/// Returns a new list each call: the Resources paths of the .prefab files in
	/// resourcesPath/prefabPath, empty when that folder is absent.
	/// </summary>
	public List<string> GetModelPrefabs(string resourcesPath, string prefabPath) {
		List<string> prefabPaths = new List<string>();
		string folder = Path.Combine(resourcesPath, prefabPath);
		if (Directory.Exists(folder))
			foreach (string file in Directory.GetFiles(folder, "*.prefab"))
				prefabPaths.Add(prefabPath + "/" + Path.GetFileNameWithoutExtension(file));
		return prefabPaths;
	}
}
