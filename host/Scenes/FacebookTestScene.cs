// The backend test screen (src/Modules/App/Services/Facebook/Test/), built in code as the Unity scene
// held it: the screen's panels, fields and network service, and under each list panel the inactive
// row template it copies per row (a picture, then texts, in the order the screen reads them). No art.
// Its public methods are its buttons' handlers.
using System;
using Modules.App.Services.Facebook.Test;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class FacebookTestScene
    {
        public const string Name = nameof(TestFacebookService);

        [Mode(Name)]
        static void Start()
        {
            SceneManager.RegisterBuilder(Name, Build);
            SceneManager.LoadScene(Name);
        }

        static void Build(Scene scene)
        {
            var screen = new GameObject(Name).AddComponent<TestFacebookService>();
            SceneWiring.Fill(screen.gameObject);
            Row(screen.PrefabFriendOnMap, screen.FriendListOnMap, typeof(Image), typeof(Text), typeof(Text));
            Row(screen.PrefabLevel, screen.MapPanel, typeof(Text), typeof(Text));
            Row(screen.PrefabAskLive, screen.AskLivePanel, typeof(Image), typeof(Text), typeof(Text));
            Row(screen.PrefabGetLive, screen.LivePanel, typeof(Image), typeof(Text), typeof(Text));
            Row(screen.PrefabAskKeys, screen.AskKeysPanel, typeof(Image), typeof(Text), typeof(Text));
            Row(screen.PrefabGetKeys, screen.KeysPanel, typeof(Image), typeof(Text), typeof(Text));
        }

        static void Row(GameObject row, Transform panel, params Type[] parts)
        {
            row.transform.SetParent(panel, false);
            foreach (var part in parts) new GameObject(part.Name, part).transform.SetParent(row.transform, false);
            row.SetActive(false);
        }
    }
}
