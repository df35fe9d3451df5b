/*
 * Popup that lists entries from CitiaoGroupDataN, one pooled row per id, with the battle paused
 * while it is open. Init wires the mask button to close, then pauses the scene; FreshUi sets a
 * title chosen by the first group's citiaohandle and fills one row per id with its texts and
 * icons. The nested container creates rows by cloning a template and recycles them through a
 * queue; ReleaseList destroys the rows it tracks. CloseUI resumes the scene and moves the
 * delayed-event queue on, pairing with the pause in Init.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace MELVILIX
{
	public class CitiaoUnlock : DYBaseUI
	{
		/// <summary>
		/// Serialized wrapper around a row template plus its pool: mCachedList holds the rows
		/// handed out, and mCachedInstances holds hidden rows waiting for reuse.
		/// </summary>
		[Serializable]
		public class RectTransform_CitiaoUnlock_newCitiao_Container
		{
			public GameObject gameObject
			{
				get => m_GameObject;
			}

			public RectTransform rectTransform
			{
				get => m_rectTransform;
			}

			public CitiaoUnlock_newCitiao newCitiao
			{
				get => m_newCitiao;
			}

			[NonSerialized]
			public List<CitiaoUnlock_newCitiao> mCachedList = new List<CitiaoUnlock_newCitiao>();

			public CitiaoUnlock_newCitiao GetInstance(bool ignoreSibling = false)
			{
				// Queued entries whose Unity object has been destroyed compare equal to null, so
				// they are dequeued and skipped until a live one turns up or the queue runs empty.
				CitiaoUnlock_newCitiao instance = null;
				if(this.mCachedInstances != null)
					while((instance == null || instance.Equals(null)) && this.mCachedInstances.Count > 0)
						instance = this.mCachedInstances.Dequeue();

				if(instance == null || instance.Equals(null))
				{
					// Falls back to cloning the template when the pool yields nothing usable;
					// InternalInit runs only for new clones, never for reused rows.
					instance = GameObject.Instantiate<CitiaoUnlock_newCitiao>(this.m_newCitiao);
					instance.InternalInit();
				}

				// The row copies the template's parent and local transform so it lays out in the
				// template's place, and by default sits directly after the template in sibling
				// order.
				Transform tsf = this.m_newCitiao.transform;
				Transform instanceTsf = instance.transform;
				instanceTsf.SetParent(tsf.parent);

				instanceTsf.localPosition = tsf.localPosition;
				instanceTsf.localRotation = tsf.localRotation;
				instanceTsf.localScale = tsf.localScale;
				if(!ignoreSibling)
					instanceTsf.SetSiblingIndex(tsf.GetSiblingIndex() + 1);
				else instanceTsf.SetAsLastSibling();

				instance.gameObject.SetActive(true);
				this.mCachedList.Add(instance);
				return instance;
			}

			/// <summary>
			/// Returns false for null or destroyed rows and for rows already queued, so no row is
			/// pooled twice; otherwise hides and enqueues it.
			/// </summary>
			public bool CacheInstance(CitiaoUnlock_newCitiao instance)
			{
				if(instance == null || instance.Equals(null))
					return false;

				if(this.mCachedInstances == null)
					this.mCachedInstances = new Queue<CitiaoUnlock_newCitiao>();

				if(this.mCachedInstances.Contains(instance))
					return false;

				instance.gameObject.SetActive(false);
				this.mCachedInstances.Enqueue(instance);
				return true;
			}

			/// <summary>
			/// Also hides the container's own GameObject. The list passed in is emptied once every
			/// row has been offered to the pool.
			/// </summary>
			public void CacheInstanceList(List<CitiaoUnlock_newCitiao> instanceList)
			{
				this.gameObject.SetActive(false);
				foreach(var inst in instanceList)
					this.CacheInstance(inst);
				instanceList.Clear();
			}

			public void CacheInstanceList()
			{
				this.gameObject.SetActive(false);
				foreach(var inst in this.mCachedList)
					this.CacheInstance(inst);
				this.mCachedList.Clear();
			}

			[SerializeField]
			private GameObject m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;

			[SerializeField]
			private CitiaoUnlock_newCitiao m_newCitiao;

			private Queue<CitiaoUnlock_newCitiao> mCachedInstances;

			/// <summary>
			/// Destroys every row in mCachedList; rows that are only queued in the pool are not
			/// touched.
			/// </summary>
			public void ReleaseList()
			{
				foreach(var c in this.mCachedList)
				{
					if(c != null)
					{
						c.InternalRelease();
						GameObject.Destroy(c.gameObject);
					}
				}
				this.mCachedList.Clear();
			}
		}

		public RectTransform_Button_Image_Container mask
		{
			get => m_mask;
		}

		public RectTransform_Text_Container titleTxt
		{
			get => m_titleTxt;
		}

		public RectTransform_CitiaoUnlock_newCitiao_Container newCitiao
		{
			get => m_newCitiao;
		}

		[SerializeField]
		private RectTransform_Button_Image_Container m_mask;

		[SerializeField]
		private RectTransform_Text_Container m_titleTxt;

		[SerializeField]
		private RectTransform_CitiaoUnlock_newCitiao_Container m_newCitiao;

		public override void Init(string name, WndUICfg info)
		{
			base.Init(name, info);
			m_mask.button.onClick.AddListener(this.TouchClose);

			this.ChangeLanguage();
			// Must stay paired with the Resume in CloseUI, or the battle stays frozen.
			Global.gApp.CurBattleScene.Pause();
		}

		/// <summary>
		/// ciTiaoShow[0] alone picks the title, so the array must hold at least one id.
		/// citiaohandle 1 and 3 each take their own format tip with the group name inserted; any
		/// other value uses a fixed tip.
		/// </summary>
		public void FreshUi(int[] ciTiaoShow)
		{
			DYCitiaoGroupItem ciTiaoGroupItem = Global.gApp.gGameData.CitiaoGroupDataN.Get(ciTiaoShow[0]);
			if(ciTiaoGroupItem.citiaohandle == 1)
			{
				m_titleTxt.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3179), Global.gApp.gGameData.GetTipsInCurLanguage(ciTiaoGroupItem.citiaoName)));
			}
			else if(ciTiaoGroupItem.citiaohandle == 3)
			{
				m_titleTxt.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3180), Global.gApp.gGameData.GetTipsInCurLanguage(ciTiaoGroupItem.citiaoName)));
			}
			else
			{
				m_titleTxt.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(53001));
			}
			for(int i = 0; i < ciTiaoShow.Length; i++)
			{
				var instance = this.newCitiao.GetInstance(false);
				var ciTiaoGroupItem2 = Global.gApp.gGameData.CitiaoGroupDataN.Get(ciTiaoShow[i]);

				instance.brieflyTxt.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(ciTiaoGroupItem2.briefly);
				instance.finalEffectTxt.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(ciTiaoGroupItem2.finalEffect);
				// Exactly one item uses the single-icon group; any other count, zero included,
				// uses the four-slot group.
				instance.BuffGroup1.gameObject.SetActive(ciTiaoGroupItem2.citiaoitems.Length == 1);
				instance.BuffGroup4.gameObject.SetActive(!(ciTiaoGroupItem2.citiaoitems.Length == 1));

				if(ciTiaoGroupItem2.citiaoitems.Length == 1)
				{
					var ciTiaoItem1 = Global.gApp.gGameData.CitiaoDataN.Get(ciTiaoGroupItem2.citiaoitems[0]);
					instance.BuffGroupIcon1.image.sprite = LoadSprite(ciTiaoItem1.citiaoIcon, false);
				}
				else
				{
					// Fills at most four slots, named buff1Bg to buff4Bg with icons BuffGroupIcon1
					// to BuffGroupIcon4. Example: six items fill slots 1 to 4 and ignore the rest;
					// two items activate and set only slots 1 and 2.
					for(int j = 0; j < Mathf.Min(4, ciTiaoGroupItem2.citiaoitems.Length); j++)
					{
						var ciTiaoItem1 = Global.gApp.gGameData.CitiaoDataN.Get(ciTiaoGroupItem2.citiaoitems[j]);
						var buffTsf = instance.BuffGroup4.rectTransform.Find(string.Format("buff{0}Bg", j + 1));
						buffTsf.gameObject.SetActive(true);
						buffTsf.Find(string.Format("BuffGroupIcon{0}", j + 1)).GetComponent<Image>().sprite = LoadSprite(ciTiaoItem1.citiaoIcon, false);
					}
				}
				instance.gameObject.SetActive(true);
				// Moves the row to the end of its parent, overriding the placement after the
				// template that GetInstance set.
				instance.transform.SetAsLastSibling();
			}
		}

		protected override void CloseUI()
		{
			base.CloseUI();
			Global.gApp.gDelayEvent.TryNextQueueEvent();
			Global.gApp.CurBattleScene.Resume();
		}

		protected override void OnReleaseList()
		{
			this.newCitiao.ReleaseList();
		}
	}
}
