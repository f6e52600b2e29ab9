using UnityEngine;

namespace Modules.App.Services.Bundle
{
    /// <summary>
    /// Bundle kept in the provider list along with the name and type taken from its config.
    /// </summary>
    public class LoadedAssetBundle
    {
        public string Name;
        public AssetType Type;
        public AssetBundle AssetBundle;

        //Método para Cargar un TextAsset del AssetBundle
        public TextAsset LoadTextAsset(string assetName)
        {
            // Returns null when no asset with this name exists in the bundle.
            return LoadAsset<TextAsset>(assetName);
        }

        //Método para Cargar todos los TextAssets que están en el AssetBundle
        public TextAsset[] LoadAllTextAssets()
        {
            return LoadAllAssets<TextAsset>();
        }

        //Método para Cargar una Textura del AssetBundle
        public Texture2D LoadTexture(string assetName)
        {
            return LoadAsset<Texture2D>(assetName);
        }

        //Método para Cargar todas las Texturas que están en el AssetBundle
        public Texture2D[] LoadAllTextures()
        {
            return LoadAllAssets<Texture2D>();
        }

        //Método para Cargar un AudioClip del AssetBundle
        public AudioClip LoadAudioClip(string assetName)
        {
            return LoadAsset<AudioClip>(assetName);
        }

        //Método para Cargar todos los AudioClips que están en el AssetBundle
        public AudioClip[] LoadAllAudioClip()
        {
            return LoadAllAssets<AudioClip>();
        }

        //Método para Cargar un GameObject del AssetBundle
        public GameObject LoadGameObject(string assetName)
        {
            return LoadAsset<GameObject>(assetName);
        }

        //Método para Cargar todos los GameObjects que están en el AssetBundle
        public GameObject[] LoadAllGameObjects()
        {
            return LoadAllAssets<GameObject>();
        }

        //Método para Cargar un Material del AssetBundle
        public Material LoadMaterial(string assetName)
        {
            return LoadAsset<Material>(assetName);
        }

        //Método para Cargar todos los Materials que están en el AssetBundle
        public Material[] LoadAllMaterials()
        {
            return LoadAllAssets<Material>();
        }

        //Método para Cargar un Asset cualquiera del AssetBundle
        public T LoadAsset<T>(string assetName) where T : Object
        {
            // Checking Contains first means a missing name returns null instead of asking the
            // bundle to load it; AssetBundle must not be null here or this line throws.
            if (AssetBundle.Contains(assetName))
                return AssetBundle.LoadAsset<T>(assetName);

            // Null also results when the name exists but the asset is not of type T, since
            // LoadAsset returns null then.
            return null;
        }

        //Método para Cargar todos los Assets de un mismo Tipo que están en el AssetBundle
        public T[] LoadAllAssets<T>() where T : Object
        {
            // Returns every asset of type T, or an empty array when the bundle has none of that
            // type.
            return AssetBundle.LoadAllAssets<T>();
        }
    }
}
