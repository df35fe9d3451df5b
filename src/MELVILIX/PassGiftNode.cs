/*
 * Shows a horizontal pager of pass-gift reward nodes, one for each trigger gift id stored in the
 * pass-gift manager's local data, and steps between them with left and right buttons. InitUI
 * returns existing nodes to the container's pool, then rebuilds them in stored order. The final id
 * is flagged as new when it has not been recorded as shown, and every id is then recorded.
 * Selection starts on the newest node, and the panel hides itself when there are none. Content is
 * positioned from the selected index and the template node's width. OnPurchasedSucceed removes the
 * bought node and clamps the selection.
 */
using System;
using System.Collections.Generic;
using MELVILIX.DataMgr;
using MELVILIX.SDK;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
    
namespace MELVILIX {
    public class PassGiftNode :DYBaseResUI {
        /// <summary>
        /// Selected node index, kept between 0 and m_MaxSelectIndex by the button handlers and by
        /// OnPurchasedSucceed.
        /// </summary>
        private int m_CurSelectIndex;
        /// <summary>
        /// Index of the last node, so it is one less than the node count, or 0 when there are no
        /// nodes.
        /// </summary>
        private int m_MaxSelectIndex;
        private List<PassGiftNode_PassGiftRewardNode> m_AllPassGiftRewards =  new List<PassGiftNode_PassGiftRewardNode>();

        /// <summary>
        /// Template node width, read in InitUI and used as the scroll step per node.
        /// </summary>
        private float m_RewardNodeWidth;
        
        [Serializable]
        public class RectTransform_Container { 
			
			[SerializeField]
			private GameObject m_GameObject;
            public GameObject gameObject { 
				get { 
					return m_GameObject;
				}
			}
			
			[SerializeField]
			private RectTransform m_rectTransform;
            public RectTransform rectTransform { 
				get { 
					return m_rectTransform;
				}
			}
        }

        [Serializable]
        public class RectTransform_Image_Container { 
			
			[SerializeField]
			private GameObject m_GameObject;
            public GameObject gameObject { 
				get { 
					return m_GameObject;
				}
			}
			
			[SerializeField]
			private RectTransform m_rectTransform;
            public RectTransform rectTransform { 
				get { 
					return m_rectTransform;
				}
			}
			
			[SerializeField]
			private Image m_image;
            public Image image { 
				get { 
					return m_image;
				}
			}
        }

        [Serializable]
        public class RectTransform_Text_Container { 
			
			[SerializeField]
			private GameObject m_GameObject;
            public GameObject gameObject { 
				get { 
					return m_GameObject;
				}
			}
			
			[SerializeField]
			private RectTransform m_rectTransform;
            public RectTransform rectTransform { 
				get { 
					return m_rectTransform;
				}
			}
			
			[SerializeField]
			private Text m_text;
            public Text text { 
				get { 
					return m_text;
				}
			}
        }

        [Serializable]
        public class RectTransform_Button_Image_Container { 
			
			[SerializeField]
			private GameObject m_GameObject;
            public GameObject gameObject { 
				get { 
					return m_GameObject;
				}
			}
			
			[SerializeField]
			private RectTransform m_rectTransform;
            public RectTransform rectTransform { 
				get { 
					return m_rectTransform;
				}
			}
			
			[SerializeField]
			private Button m_button;
            public Button button { 
				get { 
					return m_button;
				}
			}
			
			[SerializeField]
			private Image m_image;
            public Image image { 
				get { 
					return m_image;
				}
			}
        }

        [Serializable]
        public class RectTransform_PassGiftNode_PassGiftRewardNode_Container { 
			
			[SerializeField]
			private GameObject m_GameObject;
            public GameObject gameObject { 
				get { 
					return m_GameObject;
				}
			}
			
			[SerializeField]
			private RectTransform m_rectTransform;
            public RectTransform rectTransform { 
				get { 
					return m_rectTransform;
				}
			}
			
			[SerializeField]
			private PassGiftNode_PassGiftRewardNode m_PassGiftRewardNode;
            public PassGiftNode_PassGiftRewardNode PassGiftRewardNode { 
				get { 
					return m_PassGiftRewardNode;
				}
			}
           #region Cache
           private Queue<PassGiftNode_PassGiftRewardNode> mCachedInstances;
            /// <summary>
            /// Same pooling as the other node containers: it reuses a live cached node or clones
            /// the template, then copies the template's parent and local transform. The node always
            /// goes last among its siblings, so nodes appear in the order they are taken.
            /// </summary>
            public PassGiftNode_PassGiftRewardNode GetInstance() {
		    	PassGiftNode_PassGiftRewardNode newInstance = null;
                
                if(mCachedInstances != null) {
                    while (!newInstance && mCachedInstances.Count > 0) {
                        newInstance = mCachedInstances.Dequeue();
                    }
                }            
                if(!newInstance) {
                    newInstance = UnityEngine.Object.Instantiate(m_PassGiftRewardNode);
                }
                
                Transform pattern = m_PassGiftRewardNode.transform;
 
                Transform newInstanceT = newInstance.transform;
                newInstanceT.SetParent(pattern.parent);
                newInstanceT.localPosition = pattern.localPosition;
                newInstanceT.localRotation = pattern.localRotation;
                newInstanceT.localScale = pattern.localScale;
                newInstanceT.SetAsLastSibling();
		    	return newInstance;
		    }
            
            /// <summary>
            /// Rejects null, destroyed or already-queued nodes; otherwise it deactivates the node
            /// and queues it for reuse.
            /// </summary>
            public bool CacheInstance(PassGiftNode_PassGiftRewardNode instance) {
                if(!instance) {
                    return false;
                }
                if(mCachedInstances == null) {
                    mCachedInstances = new Queue<PassGiftNode_PassGiftRewardNode>();
                }
                if(mCachedInstances.Contains(instance)) {
                    return false;
                }
                
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
                
            }
            
            public void CacheInstanceList(List<PassGiftNode_PassGiftRewardNode> instanceList) {
                // Unlike CacheInstance, this first deactivates the object the container itself
                // references, then pools the listed nodes and empties the list.
                gameObject.SetActive(false);
                foreach(PassGiftNode_PassGiftRewardNode instance in instanceList) {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
		    #endregion
        }


		[SerializeField]
		private RectTransform_Image_Container m_Viewport;
		public RectTransform_Image_Container Viewport {
			get {
				return m_Viewport;
			}
		}
		
		[SerializeField]
		private RectTransform_Container m_Content;
		public RectTransform_Container Content {
			get {
				return m_Content;
			}
		}
		
		[SerializeField]
		private RectTransform_PassGiftNode_PassGiftRewardNode_Container m_PassGiftRewardNode;
		public RectTransform_PassGiftNode_PassGiftRewardNode_Container PassGiftRewardNode {
			get {
				return m_PassGiftRewardNode;
			}
		}
		
		[SerializeField]
		private RectTransform_Image_Container m_newGiftShow;
		public RectTransform_Image_Container newGiftShow {
			get {
				return m_newGiftShow;
			}
		}
		
		[SerializeField]
		private RectTransform_Text_Container m_newGiftShowPassNum;
		public RectTransform_Text_Container newGiftShowPassNum {
			get {
				return m_newGiftShowPassNum;
			}
		}
		
		[SerializeField]
		private RectTransform_Button_Image_Container m_LeftBtn;
		public RectTransform_Button_Image_Container LeftBtn {
			get {
				return m_LeftBtn;
			}
		}
		
		[SerializeField]
		private RectTransform_Button_Image_Container m_RightBtn;
		public RectTransform_Button_Image_Container RightBtn {
			get {
				return m_RightBtn;
			}
		}

        /// <summary>
        /// Adds the button listeners without removing earlier ones, so each call adds another pair.
        /// </summary>
        public void InitOnce() {
            m_LeftBtn.button.onClick.AddListener(OnLeftBtn);
            m_RightBtn.button.onClick.AddListener(OnRightBtn);
        }

        public void InitUI() {
            // The width is read from the template before it is hidden, and it sets the step for
            // every later move.
            m_RewardNodeWidth = PassGiftRewardNode.rectTransform.sizeDelta.x;
            //隐藏预置
            PassGiftRewardNode.gameObject.SetActive(false);
            // Each node is reset before pooling, so a reused node carries no state from its
            // previous gift.
            for (int i = 0; i < m_AllPassGiftRewards.Count; i++) {
                m_AllPassGiftRewards[i].ResetUi();
                PassGiftRewardNode.CacheInstance(m_AllPassGiftRewards[i]);
            }
            m_AllPassGiftRewards.Clear();
            
            //最后一个新礼包面板是否刷新
            List<int> unpurchasedTriggerGift = Global.gApp.gSystemMgr.gPassGiftMgr.GetLocalData().TriggerGift;
            
            bool isLast = false;
            for (int i = 0; i < unpurchasedTriggerGift.Count; i++) {
                //最后一个礼包,一定是已达成通关次数下来的，并且需要动画弹出
                if (!Global.gApp.gSystemMgr.gPassGiftMgr.IsTriggerGiftShow(unpurchasedTriggerGift[i]) && i == unpurchasedTriggerGift.Count-1){
                    isLast = true;
                    DYFF_PassGiftItem tmpTriggerGift = Global.gApp.gGameData.PassGift.Get(unpurchasedTriggerGift[i]);
                    m_newGiftShowPassNum.text.text = tmpTriggerGift.condition.ToString();
                    m_newGiftShow.gameObject.SetActive(true);
                }

                // Every id is recorded as shown, so the same final gift is not flagged as new on
                // the next InitUI.
                Global.gApp.gSystemMgr.gPassGiftMgr.AddTriggerGiftShow(unpurchasedTriggerGift[i]);
                var reward = PassGiftRewardNode.GetInstance();
                // Each node receives this panel, its gift id and whether it is the newly reached
                // gift.
                reward.InitUi(this, unpurchasedTriggerGift[i], isLast);
                m_AllPassGiftRewards.Add(reward);
            }
            // The tween on the left button restarts and plays when a new gift arrived; otherwise
            // DOComplete jumps it straight to its end state.
            var swapAnimation = m_LeftBtn.rectTransform.GetComponent<DOTweenAnimation>();
            if(swapAnimation!=null){
                //最后一个礼包,一定是已达成通关次数下来的，并且需要动画弹出
                if (isLast){
                    swapAnimation.DORestart();
                    swapAnimation.DOPlay();
                }else{
                    swapAnimation.DOComplete();
                }
            }
            //最新的数据
            if (m_AllPassGiftRewards.Count > 0) {
                // Selection starts on the newest (last) node.
                m_MaxSelectIndex = m_AllPassGiftRewards.Count - 1;
                m_CurSelectIndex = m_MaxSelectIndex;
                //因外围设置了大小适配的间距，需要提前把
                LayoutRebuilder.ForceRebuildLayoutImmediate(m_Content.rectTransform);
                // Shifts content left by index times width plus half a width. For example, with a
                // width of 200 and index 2, x is -(400 + 100) = -500.
                m_Content.rectTransform.localPosition = new Vector3(m_CurSelectIndex * - m_RewardNodeWidth + - m_RewardNodeWidth / 2f , m_Content.rectTransform.localPosition.y,
                    m_Content.rectTransform.localPosition.z);
            }else {
                m_MaxSelectIndex = 0;
                m_CurSelectIndex = m_MaxSelectIndex;
                // With no gifts the whole panel hides and both indices are 0.
                this.gameObject.SetActive(false);
            }
            //切换按钮
            m_LeftBtn.gameObject.SetActive(m_CurSelectIndex > 0);
            m_RightBtn.gameObject.SetActive(m_CurSelectIndex < m_MaxSelectIndex);
        }

        /// <summary>
        /// The bounds check keeps the index from going below 0 even if a click arrives while the
        /// button is shown.
        /// </summary>
        private void OnLeftBtn() {
            if (m_CurSelectIndex > 0) {
                m_CurSelectIndex--;
                UpdateRewardsMove();
            }
        }
        private void OnRightBtn() {
            if (m_CurSelectIndex < m_MaxSelectIndex ) {
                m_CurSelectIndex++;
                UpdateRewardsMove();
            }
        }

        /// <summary>
        /// Refreshes button visibility, then tweens content over 0.3 seconds to the same offset
        /// formula InitUI uses.
        /// </summary>
        private void UpdateRewardsMove() {
            m_LeftBtn.gameObject.SetActive(m_CurSelectIndex > 0);
            m_RightBtn.gameObject.SetActive(m_CurSelectIndex < m_MaxSelectIndex);
            // Killing the running tween first makes rapid clicks retarget from the current
            // position instead of stacking moves.
            m_Content.rectTransform.DOKill();
            m_Content.rectTransform.DOLocalMove(new Vector3(m_CurSelectIndex * -m_RewardNodeWidth - m_RewardNodeWidth / 2f,
                m_Content.rectTransform.localPosition.y, m_Content.rectTransform.localPosition.z), 0.3f);
        }

        public void OnPurchasedSucceed(int payId) {
            for (int i = 0; i < m_AllPassGiftRewards.Count; i++) {
                // Only the first node whose gift has this payId is reset, pooled and removed. If
                // none matches, the list is unchanged and the code below still re-clamps and
                // re-centres.
                if (m_AllPassGiftRewards[i].PassGiftItem.payId == payId) {
                    m_AllPassGiftRewards[i].ResetUi();
                    PassGiftRewardNode.CacheInstance(m_AllPassGiftRewards[i]);
                    m_AllPassGiftRewards.RemoveAt(i);
                    break;
                }
            }

            if (m_AllPassGiftRewards.Count <= 0) {
                this.gameObject.SetActive(false);
            } else {
                m_MaxSelectIndex = m_AllPassGiftRewards.Count - 1;
                // Clamps after removal. For example, with 3 nodes and index 2 selected, buying one
                // leaves max 1, so the index becomes 1.
                if (m_CurSelectIndex > m_MaxSelectIndex) m_CurSelectIndex = m_MaxSelectIndex;
                UpdateRewardsMove();
            }
        }
    }
}
