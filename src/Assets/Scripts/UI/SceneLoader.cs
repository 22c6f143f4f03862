using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : Singleton<SceneLoader> {
	#region Variables

	//What we serialize out in the json
	private LevelPack levelPack;

	public bool IsBuildComputer;

	public string BootStrapScene = "Assets/Scenes/MainScenes/Bootstrap.unity";

	//The scene that this script is in, so we can destroy it after we are done.
	Scene scene;
	#endregion

	#region Lifecycle functions
	public override void Initialize(GameStateChanged_Args state_args) {

	}

	// Use this for initialization
	IEnumerator Start() {

		// Kept so GetLevelPackAndDie can unload this loader scene later.
		scene = SceneManager.GetActiveScene();

		// FromJsonOverwrite fills an existing instance, so the ScriptableObject must exist before
		// the JSON arrives.
		levelPack = ScriptableObject.CreateInstance<LevelPack>();

		string fileName = IsBuildComputer ? "BuildLevelPack" : "LocalLevelPack";

		string path = string.Empty;

		path += Application.streamingAssetsPath + "/BuildSettings/" + fileName + ".json";

		// Read through WWW because streamingAssetsPath may not be a plain file path on every
		// platform.
		WWW www = new WWW(path);
		yield return www;
		string json = www.text;
		www.Dispose();

		JsonUtility.FromJsonOverwrite(json, levelPack);

		// Loaded additively only after the pack is filled, so Bootstrap finds a parsed level pack
		// and this scene stays alive until it is unloaded.
		SceneManager.LoadScene(BootStrapScene, LoadSceneMode.Additive);

	}
	#endregion


	/// <summary>
	/// Called from Flowcontroller in bootstrap after we we just want to get the level pack. This removes this empty scene aswell
	/// </summary>
	/// <returns>LevelPack</returns>
	public LevelPack GetLevelPackAndDie() {
		// The unload is asynchronous. levelPack is returned at once and stays valid because it is
		// not part of the scene.
		SceneManager.UnloadSceneAsync(scene);

		return levelPack;
	}
}
