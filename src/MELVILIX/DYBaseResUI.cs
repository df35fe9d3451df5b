/*
 * Base MonoBehaviour for UI pieces that load sprites and spawn effects and must release them.
 * Sprites are remembered by key in m_RefObj so repeat requests reuse the loaded object. Every
 * remembered object is released through Addressables on ReleaseRef or OnDestroy. Subclasses hook
 * into InternalInit and InternalRelease through OnInit, OnRelease and OnReleaseList, and
 * InternalRelease also destroys the effects cached by PlayEffect. ChangeLanguage reapplies fonts
 * and tip texts only when the resolved language differs from the last one applied.
 */
using System.Collections.Generic;
using UnityEngine.AddressableAssets;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;

namespace MELVILIX
{
	public class DYBaseResUI : MonoBehaviour
	{
		/// <summary>
		/// Maps a load key to the object loaded for it. This component owns the entries and
		/// releases them in ClearRef.
		/// </summary>
		Dictionary<string, UnityEngine.Object> m_RefObj = new Dictionary<string, UnityEngine.Object>();
		/// <summary>
		/// 引用图片类路径
		/// </summary>
		public Sprite LoadSprite(string path, bool mgr = false)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}

			// A cache hit returns the stored object without loading it again.
			if (m_RefObj.ContainsKey(path))
			{
				return (Sprite)m_RefObj[path];
			}

			var go = Global.gApp.gResMgr.LoadSprite(path, mgr);
			// With mgr true the sprite is not recorded, so ClearRef never releases it and each
			// such call loads again.
			if (!mgr) AddRef(path, go);
			return go;
		}

		public Sprite LoadSpriteAtlas(string name, string spritePath)
		{
			if (string.IsNullOrEmpty(spritePath))
			{
				return null;
			}

			// The key joins the two strings, so name "icons" and spritePath "sword" give
			// "iconssword". This key shares the dictionary with the plain-path keys of LoadSprite.
			var path = name + spritePath;
			if (m_RefObj.ContainsKey(path))
			{
				return (Sprite)m_RefObj[path];
			}

			var go = Global.gApp.gResMgr.LoadSprite(name, spritePath);
			AddRef(path, go);
			return go;
		}

		protected void AddRef(string path, UnityEngine.Object obj)
		{
			// A failed load is not recorded, so the next call tries again.
			if (obj == null)
			{
				return;
			}

			// Dictionary.Add throws on a duplicate key. Both loaders check ContainsKey before
			// adding.
			m_RefObj.Add(path, obj);
		}

		protected void ReleaseRef()
		{
			ClearRef();
		}

		protected virtual void OnDestroy()
		{
			ClearRef();
		}

		public void SetSprite(Image image, string spriteName, bool withActive = false)
		{
			// An empty name hides the image, and also its GameObject when withActive is set.
			if (string.IsNullOrEmpty(spriteName))
			{
				image.enabled = false;
				if (withActive)
				{
					image.gameObject.SetActive(false);
				}
				return;
			}

			var go = LoadSprite(spriteName);
			// If the load fails, the image keeps whatever sprite and enabled state it had.
			if (go)
			{
				image.enabled = true;
				image.sprite = go;
				if (withActive)
				{
					image.gameObject.SetActive(image.sprite != null);
				}
			}
		}




		//看过相关引导，再设精灵
		public void SetSpriteLookEnable(MELVILIX.RectTransform_Image_Container container, string spriteName)
		{
			// The sprite is set only while the container's own GameObject is active.
			if (container.gameObject.activeSelf)
			{
				SetSprite(container.image, spriteName);
			}
		}

		public void SetOnPress(RectTransform rect, float pressStartTime, Action onPress, Action OnPressCancel = null)
		{
			LongPressHelper.Get(rect, pressStartTime, 0, onPress, OnPressCancel);
		}

		/// <summary>
		/// Releases each stored object through Addressables and then empties the map, so a second
		/// call does nothing.
		/// </summary>
		void ClearRef()
		{
			if (m_RefObj == null)
			{
				return;
			}
			foreach (var kv in m_RefObj)
			{
				Addressables.Release(kv.Value);
			}
			m_RefObj.Clear();
		}

		/// <summary>
		/// Starts at the sentinel value, so the first ChangeLanguage applies fonts unless the
		/// resolved language equals it.
		/// </summary>
		protected string m_Language = PribeLorConstVal.EmepyStr;

		protected virtual void OnInit()
		{

		}

		protected virtual void OnRelease()
		{

		}

		protected virtual void OnReleaseList()
		{

		}

		public virtual void InternalInit()
		{
			OnInit();
		}


		public virtual void InternalRelease()
		{
			OnRelease();
			OnReleaseList();
			ClearEffect();
		}

		public virtual void ChangeLanguage()
		{
			string lng = Global.gApp.gSystemMgr.gMiscMgr.Language;
			// Falls back to the game's system language when the setting is null or the sentinel.
			if (lng == null || lng.Equals(PribeLorConstVal.EmepyStr)) lng = MELVILIX.Global.gApp.gGameData.GetCurSystemLanguage();
			// Returns early when nothing has changed, which avoids walking every Text again.
			if (lng.Equals(m_Language)) return;
			m_Language = lng;
			// Inactive children are included, so hidden texts are also updated.
			foreach (var txt in gameObject.GetComponentsInChildren<Text>(true))
			{
				// Texts marked with KeepFont keep their font and tip text.
				if (txt.GetComponent<KeepFont>() != null) continue;
				txt.font = MELVILIX.Global.gApp.gGameData.GetFont(lng);
				LanguageTip tip = txt.GetComponent<LanguageTip>();
				if (tip != null)
				{
					Extension.SetTips(txt, tip.TipId);
					// The layout is rebuilt right away only for tips flagged m_Rebuild.
					if (tip.m_Rebuild) UiTools.LayoutRebuild(txt.rectTransform);
				}
			}
		}

		/// <summary>
		/// Forces an immediate rebuild of every LayoutGroup under this object, including inactive
		/// ones.
		/// </summary>
		protected void LayoutRebuild()
		{
			List<LayoutGroup> layoutGroups = new List<LayoutGroup>();
			gameObject.GetComponentsInChildren<LayoutGroup>(layoutGroups);
			foreach (var layoutGroup in layoutGroups)
			{
				LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup.transform as RectTransform);
			}
		}

		/// <summary>
		/// For each parent transform, maps a formatted effect id to its spawned instance. It is
		/// created on first use.
		/// </summary>
		private Dictionary<Transform, Dictionary<string, GameObject>> mEffectCache;
		protected GameObject PlayEffect(string effectId, Transform effectParent, params object[] args)
		{
			if (effectParent == null)
			{
				effectParent = transform;
			}

			if (args != null)
			{
				// A params array is never null when called normally, so the id is always passed
				// through string.Format.
				effectId = string.Format(effectId, args);
			}

			if (mEffectCache == null)
			{
				mEffectCache = new Dictionary<Transform, Dictionary<string, GameObject>>();
			}

			Dictionary<string, GameObject> effects;
			if (!mEffectCache.TryGetValue(effectParent, out effects))
			{
				effects = new Dictionary<string, GameObject>();
				mEffectCache.Add(effectParent, effects);
			}

			GameObject effect;
			// The same id under the same parent replays the existing instance instead of spawning
			// a new one.
			if (effects.TryGetValue(effectId, out effect))
			{
				UiTools.PlayEffect(effect);
				return effect;
			}


			// A different id destroys every effect under that parent first, so each parent holds
			// at most one cached effect.
			foreach (var cacheEffect in effects.Values)
			{
				Destroy(cacheEffect);
			}
			effects.Clear();

			effect = UiTools.GetEffect(effectId, effectParent);
			// A null spawn result is not cached, so the next call tries to spawn again.
			if (effect != null)
			{
				effects.Add(effectId, effect);
				UiTools.AdaptEffectOrder(effect);
				UiTools.PlayEffect(effect);
			}
			return effect;
		}

		private void ClearEffect()
		{
			if (mEffectCache == null)
			{
				return;
			}

			foreach (var effects in mEffectCache.Values)
			{
				foreach (var kv in effects)
				{
					// Entries whose parent transform has been destroyed compare equal to null and
					// are skipped.
					if (kv.Key != null)
					{
						Destroy(kv.Value);
					}
				}
			}
			mEffectCache.Clear();
		}
	}
}
