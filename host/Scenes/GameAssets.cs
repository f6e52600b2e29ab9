// The in-game engine's asset libraries as the host builds them: one blank placeholder per key of
// the project's asset-key classes; each prefab is an inactive GameObject carrying the component its
// spawner asks for. No art.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Modules.Game.Core.Data.Objects.Library;
using Modules.Game.Core.Data.Objects.Library.Asset;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Data.Types.Const.Assets;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Base.Meshes;
using Modules.Game.Core.View.Actor.Base.Sprites;
using Modules.Game.Core.View.Actor.Effects.Boosters.Activation;
using Modules.Game.Core.View.Actor.Effects.Boosters.Appearance;
using Modules.Game.Core.View.Actor.Effects.Crash;
using Modules.Game.Core.View.Actor.Effects.Jars;
using Modules.Game.Core.View.Actor.Effects.Plague;
using Modules.Game.Core.View.Actor.Effects.Text;
using Modules.Game.Core.View.Actor.Effects.Tutorial;
using Modules.Game.Core.View.Actor.Views;

namespace Host.Scenes
{
    public static class GameAssets
    {
        // Builds the five libraries; the prefabs sit, inactive, under the given holder.
        public static AssetLibrarySettings Build(Transform holder)
        {
            var settings = new AssetLibrarySettings();
            settings.PrefabAssetLibrary = Library<PrefabAssetLibrary, PrefabAssetData>(typeof(PrefabLibrary), key => new PrefabAssetData { Key = key, Prefab = Prefab(key, holder) });
            settings.SpriteAssetLibrary = Library<SpriteAssetLibrary, SpriteAssetData>(typeof(SpriteLibrary), key => new SpriteAssetData { Key = key, Sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f)) });
            settings.ColorAssetLibrary = Library<ColorAssetLibrary, ColorAssetData>(typeof(ColorLibrary), key => new ColorAssetData { Key = key, Color = Color.white });
            settings.MaterialAssetLibrary = Library<MaterialAssetLibrary, MaterialAssetData>(typeof(MaterialLibrary), key => new MaterialAssetData { Key = key, Material = new Material(Shader.Find(key)) });
            settings.MeshAssetLibrary = Library<MeshAssetLibrary, MeshAssetData>(typeof(MeshLibrary), key => new MeshAssetData { Key = key, Mesh = new Mesh() });
            return settings;
        }

        // One entry per distinct key the key class names (a static readonly string each).
        static TLibrary Library<TLibrary, TData>(Type keys, Func<string, TData> entry) where TLibrary : AssetLibrary<TData> where TData : AssetData
        {
            var names = keys.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(null)).Distinct();
            var library = ScriptableObject.CreateInstance<TLibrary>();
            typeof(AssetLibrary<TData>).GetField("_assetLibrary", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(library, names.Select(entry).ToArray());
            return library;
        }

        static Transform Prefab(string key, Transform holder)
        {
            var go = new GameObject(key);
            go.SetActive(false);
            go.transform.SetParent(holder, false);
            var type = ComponentOf(key);
            if (type == typeof(SpriteActor) || type == typeof(SBoosterAppFlash))
                go.AddComponent<SpriteRenderer>();
            if (type == typeof(MeshActor))
            {
                go.AddComponent<MeshFilter>();
                go.AddComponent<MeshRenderer>();
            }
            if (type == typeof(TileView))
                go.AddComponent<BoxCollider2D>();
            if (type == typeof(PowerText))
                go.AddComponent<TMPro.TextMeshPro>();
            if (type == typeof(TutorialPointer))
            {
                var pointer = new GameObject("pointer");
                pointer.transform.SetParent(go.transform, false);
                pointer.AddComponent<SpriteRenderer>();
                pointer.AddComponent<SpriteActor>();
            }
            go.AddComponent(type);
            return go.transform;
        }

        // The actor type each prefab's spawner asks for (ActorProviderService, the view providers,
        // PrepareFieldTask); any other key is a plain effect.
        static Type ComponentOf(string key)
        {
            if (key == PrefabLibrary.Container) return typeof(GameActor);
            if (key == PrefabLibrary.Sprite) return typeof(SpriteActor);
            if (key == PrefabLibrary.TileView) return typeof(TileView);
            if (key == PrefabLibrary.ElementView) return typeof(ElementView);
            if (key.StartsWith("backdrop_")) return typeof(MeshActor);
            if (key == PrefabLibrary.JarCrash) return typeof(JarCrash);
            if (key == PrefabLibrary.PlagueCrash || key == PrefabLibrary.PlagueSpawn) return typeof(PlagueTransformation);
            if (key.EndsWith("_crash")) return typeof(CustomExplosionCrash);
            if (key == PrefabLibrary.HVBBoosterAppFlash) return typeof(HVBBoosterAppFlash);
            if (key == PrefabLibrary.SBoosterAppFlash) return typeof(SBoosterAppFlash);
            if (key == PrefabLibrary.BBoosterActExplosion) return typeof(BBoosterActExplosion);
            if (key == PrefabLibrary.SBoosterActSwirl || key == PrefabLibrary.SSComboActSwirl) return typeof(SBoosterActSwirl);
            if (key == PrefabLibrary.ScoresText) return typeof(PowerText);
            if (key == PrefabLibrary.TutorialPointer) return typeof(TutorialPointer);
            return typeof(EffectActor);
        }
    }
}
