// Stand-in for the Unity engine's scene management: the host registers a builder for each build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>What makes each scene of the build, by build index.</summary>
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int active = -1;

        /// <summary>Loads at the end of the frame: the scene's objects are destroyed and the builder makes the new ones.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
    }
}
