// Unity motorunun sahne yönetimi için sade bir yedek (stand-in): src/ ve örneğin çağırdığı üyeler.
// Sahneler kodla kurulur; ev sahibi her birini adıyla kaydeder.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        // Yükleme bir sonraki karenin başında olur
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        // Arka planda hazır sayılır: ilerleme 0.9'da, allowSceneActivation açılınca yüklenir
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            Engine.pendingLoad = new AsyncOperation { sceneName = sceneName, progress = 0.9f };
            return Engine.pendingLoad;
        }

        internal static void RaiseSceneLoaded(string sceneName)
        {
            sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
        }
    }
}
