using UnityEngine;

namespace Host
{
    /// <summary>
    /// The build settings' scene list: registers a builder for each scene and remembers the one
    /// built last (the active scene).
    /// </summary>
    public static class Scenes
    {
        public static string Active { get; private set; }

        public static void Register()
        {
            Active = null;
            Add("Boot", BootScene.Build);
            Add("Loading", LoadingScene.Build);
            Add("Map", MapScene.Build);
            Add("Runner", RunnerScene.Build);
        }

        private static void Add(string name, System.Action build)
        {
            EngineHost.RegisterScene(name, () =>
            {
                Active = name;
                build();
            });
        }
    }
}
