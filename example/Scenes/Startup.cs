// The startup scene, built in code as its scene file would hold it: the SceneLoader that reads the level pack and
// loads the bootstrap scene.
using static Example.Build;

namespace Example
{
	public static class StartupScene
	{
		public const string Path = "Assets/Scenes/MainScenes/Startup.unity";

		public static void Build()
		{
			Add<SceneLoader>("SceneLoader").BootStrapScene = BootstrapScene.Path;
		}
	}
}
