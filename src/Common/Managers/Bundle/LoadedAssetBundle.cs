using UnityEngine;

namespace Common.Managers.Bundle
{
    /// <summary>
    /// A named bundle of assets; its assets are loaded by name from the Resources folder of the
    /// same name. A missing asset gives null.
    /// </summary>
    public class LoadedAssetBundle
    {
        private readonly string _name;

        public LoadedAssetBundle(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        public TextAsset LoadTextAsset(string assetName)
        {
            return Load<TextAsset>(assetName);
        }

        public Texture2D LoadTexture(string assetName)
        {
            return Load<Texture2D>(assetName);
        }

        public AudioClip LoadAudioClip(string assetName)
        {
            return Load<AudioClip>(assetName);
        }

        public GameObject LoadGameObject(string assetName)
        {
            return Load<GameObject>(assetName);
        }

        public Material LoadMaterial(string assetName)
        {
            return Load<Material>(assetName);
        }

        private T Load<T>(string assetName) where T : Object
        {
            return Resources.Load<T>(_name + "/" + assetName);
        }
    }
}
