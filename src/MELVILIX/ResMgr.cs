using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

namespace MELVILIX
{
    /// <summary>
    /// Loads and caches the game's assets. Every load goes through LoadAssets with the asset's
    /// path and type; the address is the path put into the pattern m_ResTypeSuffix holds for that
    /// type, e.g. "PrefabsN/UI/Resident/Canvas" as a prefab is "PrefabsN/UI/Resident/Canvas.prefab"
    /// and the table "DYPass" is "Data/DYPass.asset". The base loads from Resources (the editor
    /// build); ResBundleMgr loads the same addresses through Addressables.
    /// </summary>
    public class ResMgr
    {
        public enum ResType
        {
            Prefab = 0,
            SpriteAtlas = 1,
            Sprite = 2,
            AudioClip = 3,
            Font = 4,
            GameData = 5,
        }

        protected Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();
        protected Dictionary<string, SpriteAtlas> m_SpriteAtlas = new Dictionary<string, SpriteAtlas>();
        protected Dictionary<string, AudioClip> m_AllClip = new Dictionary<string, AudioClip>();
        protected Dictionary<string, Sprite> m_AllSprite = new Dictionary<string, Sprite>();

        /// <summary>
        /// Address pattern per asset type; {0} is the path the caller gives.
        /// </summary>
        protected Dictionary<ResType, string> m_ResTypeSuffix = new Dictionary<ResType, string>()
        {
            { ResType.Prefab, "{0}.prefab" },
            { ResType.SpriteAtlas, "{0}.spriteatlas" },
            { ResType.Sprite, "{0}.png" },
            { ResType.AudioClip, "Audio/{0}.mp3" },
            { ResType.Font, "{0}.ttf" },
            { ResType.GameData, "Data/{0}.asset" },
        };

        /// <summary>
        /// Prefabs every scene needs at once (the canvas, the touch mask and the tips) are loaded
        /// and kept before callBack runs.
        /// </summary>
        public virtual void PreLoadAssets(Action callBack)
        {
            LoadPrefab(DYUICfg.CanvasPath);
            LoadPrefab(DYUICfg.TouchMaskUi);
            LoadPrefab(DYUICfg.GameTipsUi);
            callBack?.Invoke();
        }

        /// <summary>
        /// The editor build reads the asset from Resources by its path.
        /// </summary>
        public virtual U LoadAssets<U>(string path, ResType resType) where U : UnityEngine.Object
        {
            if (string.IsNullOrEmpty(path))
            {
                Debug.LogError(" 加载资源失败，请检查资源路径、大小写、名字是否正确 " + path);
                return default(U);
            }
            U asset = Resources.Load<U>(path);
            if (asset == null)
            {
                Debug.LogError(" 加载资源失败，请检查资源路径、大小写、名字是否正确 " + path);
            }
            return asset;
        }

        /// <summary>
        /// A data table; each is loaded once, by GameDatas.
        /// </summary>
        public T LoadGameDataN<T>(string name) where T : ScriptableObject
        {
            return LoadAssets<T>(name, ResType.GameData);
        }

        private GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            if (!m_Prefabs.TryGetValue(path, out prefab) || prefab == null)
            {
                prefab = LoadAssets<GameObject>(path, ResType.Prefab);
                if (prefab != null)
                {
                    m_Prefabs[path] = prefab;
                }
            }
            return prefab;
        }

        /// <summary>
        /// A new instance of the prefab at path, under parent without keeping world position.
        /// Returns null when the prefab cannot be loaded.
        /// </summary>
        public GameObject InstantiateObj(string path, Transform parent = null)
        {
            GameObject prefab = LoadPrefab(path);
            if (prefab == null)
            {
                return null;
            }
            GameObject obj = parent != null ? UnityEngine.Object.Instantiate(prefab, parent, false) : UnityEngine.Object.Instantiate(prefab);
            return obj;
        }

        public void DestroyObj(UnityEngine.Object obj)
        {
            if (obj != null)
            {
                UnityEngine.Object.Destroy(obj);
            }
        }

        /// <summary>
        /// With cache the clip is kept until the next UnLoadAssets.
        /// </summary>
        public AudioClip LoadAudioClip(string name, bool cache)
        {
            AudioClip clip;
            if (m_AllClip.TryGetValue(name, out clip) && clip != null)
            {
                return clip;
            }
            clip = LoadAssets<AudioClip>(name, ResType.AudioClip);
            if (cache && clip != null)
            {
                m_AllClip[name] = clip;
            }
            return clip;
        }

        /// <summary>
        /// With mgr the sprite is kept here; without it the caller keeps its own reference.
        /// </summary>
        public Sprite LoadSprite(string path, bool mgr = false)
        {
            Sprite sprite;
            if (m_AllSprite.TryGetValue(path, out sprite) && sprite != null)
            {
                return sprite;
            }
            sprite = LoadAssets<Sprite>(path, ResType.Sprite);
            if (mgr && sprite != null)
            {
                m_AllSprite[path] = sprite;
            }
            return sprite;
        }

        /// <summary>
        /// The sprite spriteName out of the atlas atlasName.
        /// </summary>
        public Sprite LoadSprite(string atlasName, string spriteName)
        {
            SpriteAtlas atlas = LoadSpriteAtlas(ref atlasName, true);
            if (atlas == null)
            {
                return null;
            }
            return atlas.GetSprite(spriteName);
        }

        /// <summary>
        /// tag is the atlas name; atlases live under SpriteAtlas/.
        /// </summary>
        public SpriteAtlas LoadSpriteAtlas(ref string tag, bool cache)
        {
            SpriteAtlas atlas;
            if (m_SpriteAtlas.TryGetValue(tag, out atlas) && atlas != null)
            {
                return atlas;
            }
            string path = tag.StartsWith("SpriteAtlas/") ? tag : "SpriteAtlas/" + tag;
            atlas = LoadAssets<SpriteAtlas>(path, ResType.SpriteAtlas);
            if (cache && atlas != null)
            {
                m_SpriteAtlas[tag] = atlas;
            }
            return atlas;
        }

        public Font LoadFont(string path)
        {
            return LoadAssets<Font>(path, ResType.Font);
        }

        /// <summary>
        /// Drops every cached asset; scene changes call it before the next scene loads.
        /// </summary>
        public virtual void UnLoadAssets()
        {
            m_Prefabs.Clear();
            m_SpriteAtlas.Clear();
            m_AllClip.Clear();
            m_AllSprite.Clear();
        }

        public virtual void OnDestroy()
        {
            UnLoadAssets();
        }
    }
}
