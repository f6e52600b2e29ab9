/*
 * Loads and unloads a journey's location and environment as additive scenes, and maps journey,
 * location and environment types to scene names. Intialize must run first, because HasLocation
 * reads the cached asset model, and Release clears it. Each load coroutine checks the async scene
 * load once per frame, then finds the scene's controller, can initialize it, and passes it to the
 * callback. Unloading goes through UnloadScene with resetSettings true, which empties the
 * lightmaps and reapplies default render settings before the callback runs a frame later.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Tools.RenderSettings;
using Common.Tools.Singleton;
using Common.Utils;
using Modules.App.Context;
using Modules.App.Domain;
using Modules.App.Models;
using Modules.App.Models.Types;
using Modules.App.Models.Types.Enums;
using Modules.App.Services.Bundle;
using Modules.App.Services.Network;
using Modules.Environments;
using Modules.Locations;
using UnityEngine;
using UnityEngine.SceneManagement;
using Const = Modules.App.Models.Types.Const;

namespace Modules.App.Services.Game
{
    public class JourneyService
    {
        /// <summary>
        /// Intialize fills this from the app context and Release sets it to null. HasLocation
        /// dereferences it, so a call made after Release and before the next Intialize fails.
        /// </summary>
        private AssetModel _assetModel;

        public JourneyService()
        {}

        public void Intialize()
        {
            _assetModel = MonoSingleton<AppContext>.Instance.AssetModel;
        }

        public void Release()
        {
            _assetModel = null;
        }

        /// <summary>
        /// Returns true when the journey's content can be used now. Unbundled journeys and bundles
        /// that are already loaded pass at once. A bundle that is not loaded passes only when the
        /// network is connected and the asset model has a JourneyAsset for its type. A null
        /// journey, or an unloaded bundle while offline, gives false.
        /// </summary>
        public bool HasLocation(Journey journey)
        {
            if (journey == null)
            {
                return false;
            }

            if (!journey.IsBundled || _assetModel.IsLoadedJourney(journey.Type))
            {
                return true;
            }

            if (NetworkService.IsConnect())
            {
                JourneyAsset asset = _assetModel.GetJourneyAsset(journey.Type);
                if (asset == null)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        public IEnumerator LoadLocation(Journey journey, bool initializeOnLoad, System.Action<LocationController> loadedCallback = null)
        {
            string locationName = GetLocationScene(journey.LocationType);
            AsyncOperation async = SceneManager.LoadSceneAsync(locationName, LoadSceneMode.Additive);
            // Yields one frame per check until the additive load reports done, so the controller
            // lookup below can see the new scene's objects.
            while (!async.isDone)
            {
                yield return null;
            }

            // Searches all loaded objects for a LocationController, so the location scene must
            // contain one. If none is found and initializeOnLoad is true, the call to Initialize
            // on the null result throws.
            LocationController locationController = Object.FindObjectOfType<LocationController>();

            if (initializeOnLoad)
            {
                locationController.Initialize();

                // The controller's own render settings are applied after Initialize, so the loaded
                // location replaces the settings currently in the scene.
                RenderSettingsConfiguration renderSettingsConfig = locationController.RenderSettingsConfiguration;
                RenderSettingsUtils.ApplyToScene(renderSettingsConfig);
            }

            loadedCallback?.Invoke(locationController);
        }

        public IEnumerator UnloadLocation(Journey journey, System.Action unloadedCallback = null)
        {
            string locationName = GetLocationScene(journey.LocationType);
            UnloadScene(locationName, true);

            // Waits one frame before the callback, so the caller resumes on the frame after the
            // unload call.
            yield return null;

            unloadedCallback?.Invoke();
        }

        public IEnumerator LoadEnvironment(Journey journey, bool initializeOnLoad, System.Action<EnvironmentController> loadedCallback = null)
        {
            string environmentName = GetEnvironmentScene(journey.EnvironmentType);
            AsyncOperation async = SceneManager.LoadSceneAsync(environmentName, LoadSceneMode.Additive);
            while (!async.isDone)
            {
                yield return null;
            }
            EnvironmentController environmentController = Object.FindObjectOfType<EnvironmentController>();

            if (initializeOnLoad)
            {
                environmentController.Initialize();
            }

            loadedCallback?.Invoke(environmentController);
        }

        public IEnumerator UnloadEnvironment(Journey journey, System.Action unloadedCallback = null)
        {
            string environmentName = GetEnvironmentScene(journey.EnvironmentType);
            UnloadScene(environmentName, true);

            yield return null;

            unloadedCallback?.Invoke();
        }

        /// <summary>
        /// Unloads the named scene straight away. With resetSettings, the lightmaps become an empty
        /// array and default render settings are applied, so lighting from the unloaded scene does
        /// not stay behind. The callback runs in the same frame.
        /// </summary>
        public void UnloadScene(string sceneName, bool resetSettings, System.Action unloadedCallback = null)
        {
            SceneManager.UnloadScene(sceneName);
            if (resetSettings)
            {
                LightmapSettings.lightmaps = new LightmapData[0];
                RenderSettingsUtils.ApplyDefaultToScene();
            }

            unloadedCallback?.Invoke();
        }

        /// <summary>
        /// Returns the first journey whose Type matches, or null when none matches. The list must
        /// not be null, because foreach over null throws.
        /// </summary>
        public Journey GetJourney(List<Journey> journeys, JourneyType journeyType)
        {
            Journey journey = null;
            foreach (Journey j in journeys)
            {
                if (j.Type == journeyType)
                {
                    journey = j;
                    break;
                }
            }

            return journey;
        }

        /// <summary>
        /// Returns the scene name constant for the location type, or an empty string for a type
        /// with no case here.
        /// </summary>
        public string GetLocationScene(LocationType type)
        {
            string sceneName = string.Empty;
            switch (type)
            {
                case LocationType.Orphanage: sceneName = Const.AppScenes.OrphanageLocation; break;
                case LocationType.London: sceneName = Const.AppScenes.LondonLocation; break;
                case LocationType.GiantWorld: sceneName = Const.AppScenes.GiantWorldLocation; break;
                case LocationType.LORVOZAHome: sceneName = Const.AppScenes.LORVOZAHomeLocation; break;
                case LocationType.Copenhagen: sceneName = Const.AppScenes.CopenhagenLocation; break;
                case LocationType.LORVOZACavern: sceneName = Const.AppScenes.LORVOZACavernLocation; break;
                case LocationType.GiantLore: sceneName = Const.AppScenes.GiantLoreLocation; break;
            }

            return sceneName;
        }

        /// <summary>
        /// Same mapping for environments. LORVOZACavern maps to the LORVOZADreamCavernEnvironment
        /// constant, and types with no case give an empty string.
        /// </summary>
        public string GetEnvironmentScene(EnvironmentType type)
        {
            string sceneName = string.Empty;
            switch (type)
            {
                case EnvironmentType.DreamWorld: sceneName = Const.AppScenes.DreamWorldEnvironment; break;
                case EnvironmentType.London: sceneName = Const.AppScenes.LondonEnvironment; break;
                case EnvironmentType.Orphanage: sceneName = Const.AppScenes.OrphanageEnvironment; break;
                case EnvironmentType.GiantWorld: sceneName = Const.AppScenes.GiantWorldEnvironment; break;
                case EnvironmentType.LORVOZAHome: sceneName = Const.AppScenes.LORVOZAHomeEnvironment; break;
                case EnvironmentType.Copenhagen: sceneName = Const.AppScenes.CopenhagenEnvironment; break;
                case EnvironmentType.LORVOZACavern: sceneName = Const.AppScenes.LORVOZADreamCavernEnvironment; break;
                case EnvironmentType.GiantLore: sceneName = Const.AppScenes.GiantLoreEnvironment; break;
            }

            return sceneName;
        }

        /// <summary>
        /// The dream world flag overrides the location: (true, London) gives DreamWorld, while
        /// (false, London) gives London. Location types with no case give EnvironmentType.None.
        /// </summary>
        public EnvironmentType GetEnvironmentType(bool isDreamWorld, LocationType type)
        {
            EnvironmentType environmentType = EnvironmentType.None;
            if (isDreamWorld)
            {
                environmentType = EnvironmentType.DreamWorld;
            }
            else
            {
                switch (type)
                {
                    case LocationType.Orphanage: environmentType = EnvironmentType.Orphanage; break;
                    case LocationType.London: environmentType = EnvironmentType.London; break;
                    case LocationType.GiantWorld: environmentType = EnvironmentType.GiantWorld; break;
                    case LocationType.LORVOZAHome: environmentType = EnvironmentType.LORVOZAHome; break;
                    case LocationType.Copenhagen: environmentType = EnvironmentType.Copenhagen; break;
                    case LocationType.LORVOZACavern: environmentType = EnvironmentType.LORVOZACavern; break;
                    case LocationType.GiantLore: environmentType = EnvironmentType.GiantLore; break;
                }
            }

            return environmentType;
        }
    }
}
