/*
 * Indexes assets from loaded asset bundles by name into one dictionary per asset type and serves
 * lookups from them. Initialize creates the dictionaries and must run before GatherAssets or any
 * getter; Release nulls them again. GatherAssets reads each bundle's "Elements" text asset as a
 * JSON array of AssetInfo entries. FillDictionaries then loads each listed asset from that bundle
 * into the dictionary for its type. Getters return null for names that were not gathered.
 */
using System.Collections.Generic;
using Common.Managers.Bundle;
using Modules.App.Models.Base;
using Newtonsoft.Json;
using UnityEngine;

namespace Modules.App.Models
{
    public class AssetModel : ModelBase
    {
        public Dictionary<string, TextAsset> DicTextAssets;
        public Dictionary<string, Texture2D> DicTexture;
        public Dictionary<string, AudioClip> DicAudionClips;
        public Dictionary<string, GameObject> DicGameObject;
        public Dictionary<string, Material> DicMaterial;
        public ConfigAsset[] ConfigAssets;
        /// <summary>
        /// Read only by IsLoadedAssetBundle. GatherAssets does not store its argument here, so this
        /// list is filled from outside.
        /// </summary>
        public List<LoadedAssetBundle> LoadedAssets;

        public AssetModel()
        {
            
        }

        /// <summary>
        /// Replaces any existing dictionaries with empty ones, so a second call discards everything
        /// gathered before.
        /// </summary>
        public void Initialize()
        {
            DicTextAssets = new Dictionary<string, TextAsset>();
            DicTexture = new Dictionary<string, Texture2D>();
            DicAudionClips = new Dictionary<string, AudioClip>();
            DicGameObject = new Dictionary<string, GameObject>();
            DicMaterial = new Dictionary<string, Material>();
        }

        /// <summary>
        /// After this, GatherAssets and the getters throw NullReferenceException until Initialize
        /// runs again.
        /// </summary>
        public void Release()
        {
            DicTextAssets = null;
            DicTexture = null;
            DicAudionClips = null;
            DicGameObject = null;
            DicMaterial = null;
        }

        /// <summary>
        /// Bundles without an "Elements" text asset are skipped. Each remaining bundle contributes
        /// only the assets its own manifest lists.
        /// </summary>
        public void GatherAssets(List<LoadedAssetBundle> loadedAssets)
        {
            foreach (var item in loadedAssets)
            {
                var assetInfo = item.LoadTextAsset("Elements");
                if (assetInfo != null)
                {
                    // The manifest's Name and Type values drive which load call is made and which
                    // dictionary receives the result.
                    var elements = JsonConvert.DeserializeObject<AssetInfo[]>(assetInfo.text);

                    FillDictionaries(item, elements);
                }
            }
        }

        public TextAsset GetTextAsset(string assetName)
        {
            // The ContainsKey check avoids KeyNotFoundException, so an unknown name yields null.
            // The same pattern is used by every getter below.
            if (DicTextAssets.ContainsKey(assetName))
                return DicTextAssets[assetName];

            return null;
        }

        public Texture2D GetTexture(string assetName)
        {
            if (DicTexture.ContainsKey(assetName))
                return DicTexture[assetName];

            return null;
        }

        public AudioClip GetAudionClip(string assetName)
        {
            if (DicAudionClips.ContainsKey(assetName))
                return DicAudionClips[assetName];

            return null;
        }

        public GameObject GetGameObject(string assetName)
        {
            if (DicGameObject.ContainsKey(assetName))
                return DicGameObject[assetName];

            return null;
        }

        public Material GetMaterial(string assetName)
        {
            if (DicMaterial.ContainsKey(assetName))
                return DicMaterial[assetName];

            return null;
        }

        /// <summary>
        /// Matches a configured asset to a loaded bundle by bundle name. Returns false when
        /// LoadedAssets is null or empty.
        /// </summary>
        private bool IsLoadedAssetBundle(ConfigAsset configAsset)
        {
            if (LoadedAssets == null || LoadedAssets.Count == 0)
                return false;

            foreach (var item in LoadedAssets)
            {
                if(item.Name == configAsset.BundleName)
                    return true;    
            }
            return false;
        }

        private void FillDictionaries(LoadedAssetBundle loadedAsset, AssetInfo[] assetInfo)
        {
            // Dictionary.Add throws ArgumentException on a repeated name within one type. A name
            // listed twice, in one manifest or across bundles, therefore stops gathering at that
            // entry. Any AssetType not handled below is skipped.
            for (int i = 0; i < assetInfo.Length; i++)
            {
                switch (assetInfo[i].Type)
                {
                    case AssetType.TextAsset:
                        DicTextAssets.Add(assetInfo[i].Name, loadedAsset.LoadTextAsset(assetInfo[i].Name));
                        break;
                    case AssetType.Texture2D:
                        DicTexture.Add(assetInfo[i].Name, loadedAsset.LoadTexture(assetInfo[i].Name));
                        break;
                    case AssetType.AudioClip:
                        DicAudionClips.Add(assetInfo[i].Name, loadedAsset.LoadAudioClip(assetInfo[i].Name));
                        break;
                    case AssetType.GameObject:
                        DicGameObject.Add(assetInfo[i].Name, loadedAsset.LoadGameObject(assetInfo[i].Name));
                        break;
                    case AssetType.Material:
                        DicMaterial.Add(assetInfo[i].Name, loadedAsset.LoadMaterial(assetInfo[i].Name));
                        break;
                }
            }
        }
    }
}
