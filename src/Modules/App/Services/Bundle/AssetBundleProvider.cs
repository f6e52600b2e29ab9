using Modules.App.Context;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.App.Services.Bundle
{
    /// <summary>
    /// Clase para manejar todo lo que sean Descargas de Asset Bundle por internet
    /// </summary>
    public class AssetBundleProvider
    {
        #region Attributes
        //Progreso de la descarga de bundle, del 0 al 1
        private float _downloadProgress = -1;
        //Lista de bundles descargados
        private List<LoadedAssetBundle> _loadedAssets;
        #endregion

        #region Events
        //Acción a ejecutar cuando exista un error en la descarga
        public event Action OnAssetDownloadError;
        #endregion

        #region Properties
        /// <summary>
        /// Holds -1 while no download is running; otherwise the last progress reported by WWW, from
        /// 0 to 1.
        /// </summary>
        public float DownloadProgress
        {
            get { return _downloadProgress; }
            private set { _downloadProgress = value; }
        }

        public List<LoadedAssetBundle> LoadedAssets
        {
            get { return _loadedAssets; }
            private set { _loadedAssets = value; }
        }
        #endregion

        #region Methods
        //Método para Inicializar los datos del provider
        public void Initialize()
        {
            // Must run before any load, since a successful download adds to this list and would
            // throw on null.
            _loadedAssets = new List<LoadedAssetBundle>();
        }

        //Método para liberar los datos del provider
        public void Release()
        {
            UnloadAssetBundles();
            // Clearing to null after unloading means a later load throws until Initialize is
            // called again.
            _loadedAssets = null;
        }

        //Método para verificar si un Asset Bundle está guardado en Cache
        public bool CheckAssetBundleCaching(ConfigAsset configAsset)
        {
            if (configAsset == null)
                return false;

            // The cache entry is keyed by both URL and version, so bumping Version makes this
            // return false for the same URL.
            return Caching.IsVersionCached(configAsset.BundleURL, configAsset.Version);
        }

        //Método para Cargar un Asset Bundle haciendo uso de la Referencia de AppContext
        public void LoadAssetBundle(ConfigAsset configAsset, Action OnSuccess = null, Action OnFail = null)
        {
            // Runs on the AppContext instance, so the load stops if that object is destroyed or
            // deactivated.
            AppContext.Instance.StartCoroutine(LoaderAssetBundle(configAsset, OnSuccess, OnFail));
        }

        //Método para Cargar un array de Asset Bundles de forma en Serie(Uno tras otro en Orden)
        public void LoadAssetBundles(ConfigAsset[] configAssets, Action callback = null)
        {
            if (configAssets == null || configAssets.Length == 0)
                return;

            // Loading starts at index 0; each success schedules the next index.
            LoadAssetBundlesOrder(0, configAssets, callback);
        }

        //Método para Cargar el Archivo de Configuración de los Asset Bundles
        public void LoadAssetBundleConfig(string url, Action<string> OnSuccess, Action OnFail)
        {
            AppContext.Instance.StartCoroutine(LoaderAssetBundleConfig(url, OnSuccess, OnFail));
        }

        //Método para Descargar todos los Asset Bundles que estén cargados en memoria
        public void UnloadAssetBundles()
        {
            if (_loadedAssets == null)
                return;

            //Descargamos todos los Asset Bundles
            foreach (var loadedAssetBundle in _loadedAssets)
            {
                // Unload(false) frees the bundle data but keeps assets already loaded from it
                // alive.
                if (loadedAssetBundle.AssetBundle != null)
                    loadedAssetBundle.AssetBundle.Unload(false);
            }

            //Limpiamos la lista de bundles descargados
            _loadedAssets.Clear();
        }

        //Método para cargar un lote de assetbundles en serie
        private void LoadAssetBundlesOrder(int index, ConfigAsset[] configAssets, Action callback = null)
        {
            // Reached only after every bundle has succeeded; this is the only place the callback
            // runs.
            if (index >= configAssets.Length)
            {
                if (callback != null)
                    callback();

                return;
            }

            // No fail handler is passed, so one failed or null entry halts the chain and the
            // callback never fires.
            AppContext.Instance.StartCoroutine(LoaderAssetBundle(configAssets[index],
                () => { LoadAssetBundlesOrder(index + 1, configAssets, callback); }));
        }

        //Método que ejecuta la Descarga del Asset y lo almacena en la lista de Asset Bundle descargados 
        private IEnumerator LoaderAssetBundle(ConfigAsset configAsset, Action OnSuccess = null, Action OnFail = null)
        {
            // A null config counts as a failure rather than an exception.
            if (configAsset == null)
            {
                if (OnFail != null)
                    OnFail();

                yield break;
            }

            // Serves the cached copy when this URL and version are already stored, otherwise
            // downloads and caches it.
            using (WWW www = WWW.LoadFromCacheOrDownload(configAsset.BundleURL, configAsset.Version))
            {
                //Comprobamos el progreso de la descarga del bundle
                while (!www.isDone)
                {
                    // Shared by every running download, so parallel loads overwrite each other's
                    // progress.
                    _downloadProgress = www.progress;
                    yield return null;
                }

                // On error the progress is left at its last value and is not reset to -1.
                if (www.error != null)
                {
                    if (OnFail != null)
                        OnFail();

                    yield break;
                }

                _downloadProgress = -1;

                //Si la descarga fue exitosa, guardamos el AssetBundle descargado en la lista de descargados
                var loadedBundle = new LoadedAssetBundle();
                loadedBundle.AssetBundle = www.assetBundle;
                loadedBundle.Name = configAsset.BundleName;
                loadedBundle.Type = configAsset.Type;

                // Bundles are appended, so loading the same config twice keeps two entries.
                _loadedAssets.Add(loadedBundle);
            }

            if (OnSuccess != null)
                OnSuccess();
        }


        //Método que ejecuta la Descarga del Archivo de Configuración de los Asset Bundles
        private IEnumerator LoaderAssetBundleConfig(string url, Action<string> OnSuccess = null, Action OnFail = null)
        {
            // Plain download without caching; the settings file is fetched again on every call.
            using (WWW www = new WWW(url))
            {
                //Comprobamos el progreso de la descarga del bundle
                while (!www.isDone)
                {
                    _downloadProgress = www.progress;
                    yield return null;
                }

                if (www.error != null)
                {
                    if (OnFail != null)
                        OnFail();

                    yield break;
                }

                _downloadProgress = -1;

                // The response is handed over as text; parsing is up to the caller.
                if (OnSuccess != null)
                    OnSuccess(www.text);
            }
        }
        #endregion
    }
}
