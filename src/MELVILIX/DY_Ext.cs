/*
 * Shows the tower PvP ranking after a battle and animates the player's own row climbing into its
 * new place. TDSettlementRankUp fills a pooled list with the rows between the player's end and
 * start ranks and fills its own fixed row. It then lays out the content and derives start and end
 * heights for both. Its Update runs a state machine: wait, scroll both along ContentMoveAnim,
 * wait, reveal the close hint; closing is refused until that last state. The nested container
 * pools TDSettlementRankUp_rankItem clones, and each row item paints one ranking entry.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Serialization;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins.Core;
using UnityEngine.EventSystems;
using LitJson;
using Debug = UnityEngine.Debug;
using DG.Tweening.Core.Easing;
using SystemTimer = System.Timers.Timer;

namespace MELVILIX
{
	public class TDSettlementRankUp : DYBaseUI
    {
        //===========================================_Start_==================================	
        #region Define

        //===========================================_外部接口_==================================

		DataMgr.DYTowerPvpSeasonMgr m_TowerPvpRankMgr;
		/// <summary>
		/// Its spacing is read in Init to compute m_OneItemHeight.
		/// </summary>
		VerticalLayoutGroup m_VerticalLayoutGroup;
		/// <summary>
		/// Rows shown by the last UpdateView; they go back to the pool at the start of the next
		/// one.
		/// </summary>
		List<TDSettlementRankUp_rankItem> m_RankItemUiList = new List<TDSettlementRankUp_rankItem>();
		/// <summary>
		/// Maps normalized move time to the blend factor used for both the content and the player's
		/// row; Mathf.Lerp clamps that factor to the 0..1 range.
		/// </summary>
		public AnimationCurve ContentMoveAnim;
		/// <summary>
		/// Starts at zero and only grows while m_MoveState is 1.
		/// </summary>
		float m_ContentMoveCurTime;
		/// <summary>
		/// Set in UpdateView to 0.06 s per row, clamped to 0.5–5 s, so the division by it in Update
		/// never divides by zero.
		/// </summary>
		float m_ContentMoveMaxTime;
		/// <summary>
		/// Local y of the row content at the start and end of the move; the end is always one row
		/// height below zero.
		/// </summary>
		float m_ContentStartY;
		float m_ContentEndY;
		/// <summary>
		/// Local y of the player's fixed row at the start and end of the move; the end is always 0.
		/// </summary>
		float m_SelfStartY;
		float m_SelfEndY;
		/// <summary>
		/// Height of one row including layout spacing; a row 100 high with 10 spacing gives 110.
		/// </summary>
		float m_OneItemHeight;
        #endregion
        //===========================================_Varlal_==================================	
        #region Define
		int m_MoveState;
		/// <summary>
		/// m_MoveState runs 0 (waiting), 1 (moving), 2 (pause after the move), 3 (done, closing
		/// allowed); this countdown drives states 0 and 2, with 0.67 s and 0.3 s.
		/// </summary>
		float m_MoveStateWaitTime;
        /// <summary>
        /// Animator on the player's row; it plays m_myrankItem at setup and m_myrankItem_1 once the
        /// move ends.
        /// </summary>
        Animator m_Animator;
        #endregion
		//===========================================_Ref_==================================	
		#region Ref
		
		[SerializeField]
		private RectTransform_Image_Container m_rankListNode;
        public RectTransform_Image_Container rankListNode{
        	get
        	{
        		return m_rankListNode;
        	}
        }
        
        [SerializeField]
		private RectTransform_Container m_rankNodeContent;
        public RectTransform_Container rankNodeContent{
        	get
        	{
        		return m_rankNodeContent;
        	}
        }
        
        [SerializeField]
		private RectTransform_TDSettlementRankUp_rankItem_Container m_rankItem;
        public RectTransform_TDSettlementRankUp_rankItem_Container rankItem{
        	get
        	{
        		return m_rankItem;
        	}
        }
        
        [SerializeField]
		private RectTransform_Container m_myrankItem;
        public RectTransform_Container myrankItem{
        	get
        	{
        		return m_myrankItem;
        	}
        }
        
        [SerializeField]
		private RectTransform_Text_Container m_myrankTxt;
        public RectTransform_Text_Container myrankTxt{
        	get
        	{
        		return m_myrankTxt;
        	}
        }
        
        [SerializeField]
		private RectTransform_Image_Container m_myimg_avatar;
        public RectTransform_Image_Container myimg_avatar{
        	get
        	{
        		return m_myimg_avatar;
        	}
        }
        
        [SerializeField]
		private RectTransform_Text_Container m_myplaynameTxt;
        public RectTransform_Text_Container myplaynameTxt{
        	get
        	{
        		return m_myplaynameTxt;
        	}
        }
        
        [SerializeField]
		private RectTransform_Container m_mypowerNode;
        public RectTransform_Container mypowerNode{
        	get
        	{
        		return m_mypowerNode;
        	}
        }
        
        [SerializeField]
		private RectTransform_Text_Container m_mypowerTxt;
        public RectTransform_Text_Container mypowerTxt{
        	get
        	{
        		return m_mypowerTxt;
        	}
        }
        
        [SerializeField]
		private RectTransform_Text_Container m_myscoreTxt;
        public RectTransform_Text_Container myscoreTxt{
        	get
        	{
        		return m_myscoreTxt;
        	}
        }
        
        [SerializeField]
		private RectTransform_Text_Container m_txt_closeTips;
        public RectTransform_Text_Container txt_closeTips{
        	get
        	{
        		return m_txt_closeTips;
        	}
        }

        #endregion
		//===========================================_Methods_==================================
		#region Define
		public override void Init(string name, WndUICfg info)
		{
			// The close hint stays hidden until state 3 is reached.
			m_txt_closeTips.SetActive(false);
            m_Animator = m_myrankItem.gameObject.GetComponent<Animator>();
			m_VerticalLayoutGroup = m_rankNodeContent.gameObject.GetComponent<VerticalLayoutGroup>();
			m_TowerPvpRankMgr = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
			// Must be set before UpdateView, which uses it for both start and end positions.
			m_OneItemHeight = m_VerticalLayoutGroup.spacing + rankItem.rectTransform.sizeDelta.y;
			base.Init(name, info);
			base.ChangeLanguage();
			// Called once per Init; it restarts the sequence from state 0.
			UpdateView();
		}

		
		protected override void InitOnceInfo()
		{
			base.InitOnceInfo();
		}

		public override void TouchClose()
		{
			// Clicks during the waits and the move are ignored, so the window cannot close before
			// the player's row has settled.
			if(m_MoveState < 3)
			{
				return;
			}
			base.TouchClose();
			// Closing this window hands over to the battle settlement window.
			Global.gApp.gUiMgr.OpenUI(DYUICfg.TDBattleSettlement);
		}

		void Update()
		{
			// State 0: count down the delay set in UpdateView while the entry animation plays.
			if(m_MoveState == 0)
			{
				m_MoveStateWaitTime -= Time.deltaTime;
				if(m_MoveStateWaitTime <= 0)
				{
					m_MoveState = 1;
				}
			}
			else if(m_MoveState == 1)
			{
				if(m_ContentMoveCurTime < m_ContentMoveMaxTime)
				{
					m_ContentMoveCurTime += Time.deltaTime;
					// Both lerps use the same curve sample, so content and the player's row move
					// in step; with a 0.5 s duration, at 0.25 s the curve is evaluated at 0.5.
					float moveY = Mathf.Lerp(m_ContentStartY, m_ContentEndY, ContentMoveAnim.Evaluate(m_ContentMoveCurTime / m_ContentMoveMaxTime));
					m_rankNodeContent.rectTransform.localPosition = new Vector3(m_rankNodeContent.rectTransform.localPosition.x, moveY, m_rankNodeContent.rectTransform.localPosition.z);

					float selfMoveY = Mathf.Lerp(m_SelfStartY, m_SelfEndY, ContentMoveAnim.Evaluate(m_ContentMoveCurTime / m_ContentMoveMaxTime));
					m_myrankItem.rectTransform.localPosition = new Vector3(m_myrankItem.rectTransform.localPosition.x, selfMoveY, m_myrankItem.rectTransform.localPosition.z);

					// The move ends on the first frame whose time reaches the duration; no extra
					// snap is applied, so the final position is whatever that last curve sample
					// gives.
					if(m_ContentMoveCurTime >= m_ContentMoveMaxTime)
					{
						m_MoveState = 2;
                        m_MoveStateWaitTime = 0.3f;
                        m_Animator.Play("m_myrankItem_1");
					}
				}
			}
			else if(m_MoveState == 2)
			{
				// State 2: a short pause after the move before the close hint appears.
				m_MoveStateWaitTime -= Time.deltaTime;
				if(m_MoveStateWaitTime <= 0)
				{
					m_MoveState = 3;
                    m_txt_closeTips.SetActive(true);
					// The hint's DOTween animation is optional; when present it is restarted from
					// the beginning and played.
					var tweenComp = m_txt_closeTips.gameObject.GetComponent<DOTweenAnimation>() as ABSAnimationComponent;
					if(tweenComp != null)
					{
						tweenComp.DORestart();
						tweenComp.DOPlay();
					}
				}
			}
		}
		/// <summary>
		/// Builds the rows and computes both motion paths; it casts the battle scene's PassInfo to
		/// DYPassInfoShock.
		/// </summary>
		void UpdateView()
		{
            // Returns earlier rows to the pool and hides the template; the passed list is already
            // emptied there, so the Clear below repeats it.
            rankItem.CacheInstanceList(m_RankItemUiList);
            m_RankItemUiList.Clear();
			DYPassInfoShock pasgInfo = Global.gApp.CurBattleScene.PassInfo as DYPassInfoShock;
			// i is a 0-based list index and rank i+1 is shown, so ranks EndPlayerRank+1 through
			// StartPlayerRank appear; end 3 and start 10 give ranks 4..10. If start is not above
			// end, no rows are created.
			for(int i=pasgInfo.EndPlayerRank; i<pasgInfo.StartPlayerRank; i++)
			{
				// Indices past the loaded ranking are skipped.
				if(i < m_TowerPvpRankMgr.GetLocalData().RankListData.Count)
				{
					var item = rankItem.GetInstance();
					item.RefreshUi(i+1, m_TowerPvpRankMgr.GetLocalData().RankListData[i]);
					m_RankItemUiList.Add(item);
				}
			}

			// EndPlayerRank is 1-based here. It must be at least 1, and the user's row is only
			// filled when it lies within the loaded ranking.
			if(pasgInfo.EndPlayerRank <= m_TowerPvpRankMgr.GetLocalData().RankListData.Count)
			{
				UpdateMyrankItem(pasgInfo.EndPlayerRank, m_TowerPvpRankMgr.GetLocalData().RankListData[pasgInfo.EndPlayerRank - 1]);
			}

			// Forces the layout group to size the content now, because the heights below are read
			// in this same frame.
			LayoutRebuilder.ForceRebuildLayoutImmediate(m_rankNodeContent.rectTransform);

			// Scrolling is used when the rows plus one extra row exceed the viewport. With row
			// 110, content 760 and viewport 500: 870 > 500, so the content starts at 760 − 500 +
			// 110 = 370 and the player's row at −(500 − 110) = −390.
			if(m_rankNodeContent.rectTransform.rect.height + m_OneItemHeight > 
				m_rankListNode.rectTransform.rect.height
				)
			{
				//需要移动
				m_ContentStartY = m_rankNodeContent.rectTransform.rect.height - m_rankListNode.rectTransform.rect.height + m_OneItemHeight;
				m_SelfStartY = -(m_rankListNode.rectTransform.rect.height - m_OneItemHeight);
			}
			else
			{
				// When everything fits, the content does not start offset and the player's row
				// starts just below the last row.
				m_ContentStartY = 0;
				m_SelfStartY = -m_rankNodeContent.rectTransform.rect.height;
			}

			// 7 rows give 0.42 s, raised to 0.5 s; 20 rows give 1.2 s; 100 rows give 6 s, capped
			// at 5 s.
			m_ContentMoveMaxTime = Math.Min(5f,Math.Max(0.5f, m_RankItemUiList.Count * 0.06f));

			//初始化位置
			m_rankNodeContent.rectTransform.localPosition = new Vector3(m_rankNodeContent.rectTransform.localPosition.x, m_ContentStartY, m_rankNodeContent.rectTransform.localPosition.z);
			m_myrankItem.rectTransform.localPosition = new Vector3(m_myrankItem.rectTransform.localPosition.x, m_SelfStartY, m_myrankItem.rectTransform.localPosition.z);

			// The content ends one row height down and the player's row at 0, leaving that row's
			// slot for it at the top.
			m_SelfEndY = 0;
			m_ContentEndY = -m_OneItemHeight;
			// Delay for state 0, during which the m_myrankItem animation runs.
			m_MoveStateWaitTime = 0.67f;
            m_Animator.Play("m_myrankItem");
		}

        /// <summary>
        /// Fills the player's fixed row like RefreshUi does for a list row, without rank
        /// backgrounds or self markers; the avatar is left as it was when no hero config matches
        /// roleId.
        /// </summary>
        void UpdateMyrankItem(int rankNum, DYTowerPvpRankItem rankItemData)
        {
			m_myrankTxt.SetText(rankNum);

			DYHeroItem heroCfgData = Global.gApp.gGameData.HeroDataN.Get(rankItemData.roleId);					
			if (heroCfgData != null)
			{
				m_myimg_avatar.SetSprite(this.LoadSprite(heroCfgData.icon), false); 
			}
			m_myplaynameTxt.SetText(rankItemData.name);
			m_mypowerTxt.SetText(rankItemData.power.ToString());
			m_myscoreTxt.SetText(rankItemData.score);

			// Rebuilds the power node at once so its size fits the new power text.
			LayoutRebuilder.ForceRebuildLayoutImmediate(m_mypowerNode.rectTransform);
		}

		
		protected override void OnReleaseList()
		{
        	// Destroys each instance the pool has recorded as handed out.
        	rankItem.ReleaseList();
		}
		
		#endregion

        /// <summary>
        /// Serialized reference to the row template plus a pool of its clones; the queue holds
        /// hidden clones ready for reuse, and mCachedList records the instances handed out.
        /// </summary>
        [System.Serializable]
        public class RectTransform_TDSettlementRankUp_rankItem_Container
        {
			[SerializeField]
            private GameObject m_GameObject;
            
            public GameObject gameObject{
            	get
            	{
            		return m_GameObject;
            	}
            }

            
			[SerializeField]
            private RectTransform m_rectTransform;
            
            public RectTransform rectTransform{
            	get
            	{
            		return m_rectTransform;
            	}
            }

            
			[SerializeField]
            private TDSettlementRankUp_rankItem m_rankItem;
            
            public TDSettlementRankUp_rankItem rankItem{
            	get
            	{
            		return m_rankItem;
            	}
            }

			#region 表格方法 
			/// <summary>
			/// Appended on every GetInstance, reused clones included; cleared only by the
			/// parameterless CacheInstanceList and by ReleaseList.
			/// </summary>
			[System.NonSerialized]
			public List<TDSettlementRankUp_rankItem> mCachedList = new List<TDSettlementRankUp_rankItem>();
			/// <summary>
			/// Created on the first CacheInstance; until then it is null, which GetInstance checks.
			/// </summary>
			[System.NonSerialized]
			private Queue<TDSettlementRankUp_rankItem> mCachedInstances;

			public TDSettlementRankUp_rankItem GetInstance(bool ignoreSibling = false)
			{
				TDSettlementRankUp_rankItem instance = null;

				if (mCachedInstances != null)
				{
					// Unity null correctness hack: this will cause issues with deleted items, so we need to skip any destroyed objects.
					while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}

				// With an empty or exhausted queue, a new clone of the template is made and
				// initialized.
				if (instance == null || instance.Equals(null))
				{
					instance = GameObject.Instantiate(m_rankItem);
					instance.InternalInit();					
				}

				Transform itemTransform = (m_rankItem as Component).transform;
				Transform instanceTransform = (instance as Component).transform;
				
				// Clones share the template's parent and local transform, so they land in the same
				// layout group.
				instanceTransform.SetParent(itemTransform.parent);

				instanceTransform.localPosition = itemTransform.localPosition;
				instanceTransform.localRotation = itemTransform.localRotation;
				instanceTransform.localScale = itemTransform.localScale;

				if (ignoreSibling)
				{
					instanceTransform.SetAsLastSibling();
				}
				else
				{
					// By default the clone goes right after the template; RefreshUi later moves
					// each row to the end, so display order follows refresh order.
					instanceTransform.SetSiblingIndex(itemTransform.GetSiblingIndex() + 1);
				}

				instance.gameObject.SetActive(true);

				mCachedList.Add(instance);
				return instance;
			}

			public bool CacheInstance(TDSettlementRankUp_rankItem instance)
			{
				// Skip invalid instances
				if (instance == null || instance.Equals(null))
				{ 
					return false; 
				}

				// Instantiate our queue if we have not done so before
				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<TDSettlementRankUp_rankItem>();
				}

				// An instance is queued at most once; Contains scans the whole queue.
				if (mCachedInstances.Contains(instance))
				{
					return false;
				}

				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}

			public void CacheInstanceList(List<TDSettlementRankUp_rankItem> instanceList)
			{
				// Hides the template itself, which stays in the hierarchy as the source for
				// clones.
				gameObject.SetActive(false);

				foreach (var item in instanceList)
				{
					this.CacheInstance(item);
				}

				// The caller's list is emptied, but mCachedList keeps its entries.
				instanceList.Clear();
			}

			/// <summary>
			/// Same as the overload above, applied to mCachedList.
			/// </summary>
			public void CacheInstanceList()
			{
				gameObject.SetActive(false);

				foreach (var item in mCachedList)
				{
					this.CacheInstance(item);
				}

				mCachedList.Clear();
			}

			public void ReleaseList()
			{
				foreach (var item in mCachedList)
				{
					// Entries already destroyed compare equal to null through Unity's comparison
					// and are skipped.
					if (item != null)
					{
						item.InternalRelease();
						UnityEngine.Object.Destroy(item.gameObject);
					}
				}
				
				mCachedList.Clear();
			}

			#endregion
        }
	}


	/// <summary>
	/// One ranking row: shows rank, avatar, name, power and score, and marks the current account's
	/// own entry.
	/// </summary>
	public class TDSettlementRankUp_rankItem : DYBaseResUI
    {
        //===========================================_Start_==================================	
        #region Define

        //===========================================_外部接口_==================================

        #endregion
        //===========================================_Varlal_==================================	
        #region Define
        int m_RankNum;
        /// <summary>
        /// Entry last passed to RefreshUi.
        /// </summary>
        DYTowerPvpRankItem m_RankItemData;
		#endregion
		//===========================================_Ref_==================================	
		#region Ref
		
		[SerializeField]
		private RectTransform_Image_Container m_rank1BgImg;
        public RectTransform_Image_Container rank1BgImg{
        	get
        	{
        		return m_rank1BgImg;
        	}
        }
        
        [SerializeField]
		private RectTransform_Image_Container m_rank2BgImg;
        public RectTransform_Image_Container rank2BgImg{
        	get
        	{
        		return m_rank2BgImg;
        	}
        }
        
        [SerializeField]
		private RectTransform_Image_Container m_rank3BgImg;
        public RectTransform_Image_Container rank3BgImg{
        	get
        	{
        		return m_rank3BgImg;
        	}
        }
        
        [SerializeField]
		private RectTransform_Image_Container m_rankBgImg;
        public RectTransform_Image_Container rankBgImg{
        	get
        	{
        		return m_rankBgImg;
        	}
        }
        
        [SerializeField]
		private RectTransform_Image_Container m_rankSelfBg;
        public RectTransform_Image_Container rankSelfBg{
        	get
        	{
        		return m_rankSelfBg;
        	}
        }
        
        [SerializeField]
		private RectTransform_Container m_ownNode;
        public RectTransform_Container ownNode{
        	get
        	{
        		return m_ownNode;
        	}
        }
        
        [SerializeField]
		private RectTransform_Image_Container m_img_up;
        public RectTransform_Image_Container img_up{
        	get
        	{
        		return m_img_up;
        	}
        }
        
        [SerializeField]
		private RectTransform_Image_Container m_img_down;
        public RectTransform_Image_Container img_down{
        	get
        	{
        		return m_img_down;
        	}
        }
        
        [SerializeField]
		private RectTransform_Text_Container m_rankTxt;
        public RectTransform_Text_Container rankTxt{
        	get
        	{
        		return m_rankTxt;
        	}
        }
        
        [SerializeField]
		private RectTransform_Image_Container m_img_avatar;
        public RectTransform_Image_Container img_avatar{
        	get
        	{
        		return m_img_avatar;
        	}
        }
        
        [SerializeField]
		private RectTransform_Text_Container m_playnameTxt;
        public RectTransform_Text_Container playnameTxt{
        	get
        	{
        		return m_playnameTxt;
        	}
        }
        
        [SerializeField]
		private RectTransform_Container m_powerNode;
        public RectTransform_Container powerNode{
        	get
        	{
        		return m_powerNode;
        	}
        }
        
        [SerializeField]
		private RectTransform_Text_Container m_powerTxt;
        public RectTransform_Text_Container powerTxt{
        	get
        	{
        		return m_powerTxt;
        	}
        }
        
        [SerializeField]
		private RectTransform_Text_Container m_scoreTxt;
        public RectTransform_Text_Container scoreTxt{
        	get
        	{
        		return m_scoreTxt;
        	}
        }
		#endregion
		//===========================================_Methods_==================================
		#region Define

        public void RefreshUi(int rankNum, DYTowerPvpRankItem rankItemData)
        {
			m_RankNum = rankNum;
			m_RankItemData = rankItemData;
			// Ranks 1–3 get their own backgrounds and any rank above 3 the common one; a rank of 0
			// or below shows none.
			m_rank1BgImg.SetActive(m_RankNum == 1);
			m_rank2BgImg.SetActive(m_RankNum == 2);
			m_rank3BgImg.SetActive(m_RankNum == 3);
			m_rankBgImg.SetActive(m_RankNum > 3);
			string selfUid = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
			// A row is the player's own when its uid matches the account UID; it then shows the
			// self background, own node and up arrow, while other rows show the down arrow.
			bool isSelf = m_RankItemData.uid.Equals(selfUid);
			m_rankSelfBg.SetActive(isSelf);
			m_img_up.SetActive(isSelf);
			m_img_down.SetActive(!isSelf);
			m_rankTxt.SetText(rankNum);
			DYHeroItem heroCfgData = Global.gApp.gGameData.HeroDataN.Get(m_RankItemData.roleId);					
			// Without a matching hero config the avatar is left as it was, which for a reused row
			// is its previous sprite.
			if (heroCfgData != null)
			{
				m_img_avatar.SetSprite(this.LoadSprite(heroCfgData.icon), false); 
			}
			m_playnameTxt.SetText(m_RankItemData.name);
			m_powerTxt.SetText(m_RankItemData.power.ToString());
			m_scoreTxt.SetText(m_RankItemData.score);
			m_ownNode.SetActive(isSelf);
			gameObject.SetActive(true);
			// Moving each refreshed row to the end makes rows appear in call order, here ascending
			// rank.
			transform.SetAsLastSibling();
			// Sizes the power node to the new power text within this frame.
			LayoutRebuilder.ForceRebuildLayoutImmediate(m_powerNode.rectTransform);
		}

		#endregion
	}
}
