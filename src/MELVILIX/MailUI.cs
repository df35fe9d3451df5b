/*
 * Builds the mail list window. Init wires the delete-all, claim-all and close buttons, creates one
 * row per mail, then shows the empty-state image if no rows were made. Rows come from the nested
 * container's pool, which reuses hidden copies of a template row before it instantiates new ones.
 * Delete-all asks the mail manager to delete mails, then returns to the pool every row whose mail
 * is no longer valid. Claim-all collects rewards, shows them in a popup and refreshes every row,
 * and closing the window broadcasts a red-dot refresh message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX {
	public class MailUI : DYBaseUI {
        
        /// <summary>
        /// Handlers are added after base.Init. CreateMails must run before the noMail toggle
        /// because that toggle reads Mailitems.Count.
        /// </summary>
        public override void Init(string name, WndUICfg info) {
            base.Init(name, info);
            m_btn_deleteAll.button.onClick.AddListener(OnDelAll);
            m_btn_claimAll.button.onClick.AddListener(OnGetAll);
            m_btn_close.button.onClick.AddListener(TouchClose);
            
            CreateMails(); // 创建邮件
            noMail.gameObject.SetActive(Mailitems.Count == 0);
            ChangeLanguage();
        }

        /// <summary>
        /// Rows currently on screen, in display order. Each row was handed out by
        /// mailitem.GetInstance, so it is also tracked in the pool's mCachedList.
        /// </summary>
        private List<MailUI_mailitem> Mailitems = new List<MailUI_mailitem>();
        /// <summary>
        /// 删除全部
        /// </summary>
        private void OnDelAll() {
	        // The manager does its deletion first, so IsValid() in the loop below reflects the
	        // mails it removed.
	        Global.gApp.gSystemMgr.gMailMgr.OnDelNoRewardMails();
	        // Rows are gathered into delMails and removed afterwards, because removing from
	        // Mailitems inside the foreach would throw InvalidOperationException.
	        List<MailUI_mailitem> delMails = new List<MailUI_mailitem>();
	        foreach (var mail in Mailitems) {
		        if (!mail.MailDTOItem.IsValid()) {
			        mailitem.CacheInstance(mail);
			        delMails.Add(mail);
		        }
	        }

	        foreach (var mail in delMails) {
		        Mailitems.Remove(mail);
	        }
	        noMail.gameObject.SetActive(Mailitems.Count == 0);
        }

        /// <summary>
        /// 领取所有
        /// </summary>
        private void OnGetAll() {
	        // The reward popup opens only for a non-null, non-empty list. Rows are refreshed even
	        // when nothing was claimed.
	        List<DYItemDTO> itemDTOs = Global.gApp.gSystemMgr.gMailMgr.OnGetAllReward();
	        if (itemDTOs != null && itemDTOs.Count > 0) {
		        CommonGetItemUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI;
		        if (ui) {
			        ui.ShowReward(itemDTOs, null, 2006);
		        }
            }
	        
	        // Every row re-reads its mail so that claimed state shows without rebuilding the list.
	        foreach (var mail in Mailitems) {
		        mail.FreshMailDetails();
	        }
        }
        
        /// <summary>
        /// 根据是否已读和邮件id排序
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private int SortFunc(DYMailDTOItem a, DYMailDTOItem b) {
	        // With equal readTag, the higher mailUid sorts first. With different readTag, the mail
	        // whose readTag is above 0 sorts after. Example: an unread mail (readTag 0, uid 5) and
	        // a read mail (readTag 1, uid 9) put the unread one first, and two unread mails with
	        // uids 9 and 5 order 9 before 5.
	        if (a.readTag == b.readTag) {
		        if (a.mailUid > b.mailUid) {
			        return -1;
		        } else if (a.mailUid < b.mailUid) {
			        return 1;
		        } else {
			        return 0;
		        }
	        } else {
		        return a.readTag > 0 ? 1 : -1;
	        }
        }

        /// <summary>
        /// 创建邮件列表
        /// </summary>
        public void CreateMails() {
	        // 排序邮件
	        Dictionary<string, DYMailDTOItem> allMails = Global.gApp.gSystemMgr.gMailMgr.GetAllMails();
	        // The dictionary's values are copied into a list so that they can be sorted with
	        // SortFunc.
	        List<DYMailDTOItem> listAllMails = new List<DYMailDTOItem>(allMails.Count);

	        foreach (var kv in allMails) {
		        listAllMails.Add(kv.Value);
	        }
	        listAllMails.Sort(SortFunc);

	        foreach (var value in listAllMails) {
		        // GetInstance places the row just after the template. SetAsLastSibling then moves
		        // each new row to the end, so the hierarchy follows the sorted order.
		        MailUI_mailitem item = mailitem.GetInstance();
                item.gameObject.SetActive(true);
                item.Init(value);
		        Mailitems.Add(item);
                item.transform.SetAsLastSibling();
	        }
	        
	        // Mails from the invalid-mail dictionary are appended after the sorted ones, in
	        // dictionary order, and only entries whose IsValid() returns true get a row.
	        Dictionary<string, DYMailDTOItem>allInvalidMails = Global.gApp.gSystemMgr.gMailMgr.GetAllInvalidMails();
	        foreach (var kv in allInvalidMails) {
		        if (!kv.Value.IsValid()) {
			        continue;
		        }
		        MailUI_mailitem item = mailitem.GetInstance();
                item.gameObject.SetActive(true);
                item.Init(kv.Value);
		        Mailitems.Add(item);
                item.transform.SetAsLastSibling();
	        }
        }
        /// <summary>
        /// The red-dot refresh is broadcast after the base close has run.
        /// </summary>
        protected override void CloseUI() {
	        base.CloseUI();
	        // 通知小红点
	        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MailRedTipesFresh);
        }

		#region RectTransform Define Value
        /// <summary>
        /// Inspector-assigned references; each is exposed only through a read-only property.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_close;
        public RectTransform_Button_Image_Container btn_close => m_btn_close;
        [SerializeField]
        private RectTransform_Text_Container m_mailLimit;
        public RectTransform_Text_Container mailLimit => m_mailLimit;
        [SerializeField]
        private RectTransform_Image_Container m_noMail;
        public RectTransform_Image_Container noMail => m_noMail;
        [SerializeField]
        private RectTransform_Image_Container m_TaskNode;
        public RectTransform_Image_Container TaskNode => m_TaskNode;
        [SerializeField]
        private RectTransform_MailUI_mailitem_Container m_mailitem;
        public RectTransform_MailUI_mailitem_Container mailitem => m_mailitem;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_deleteAll;
        public RectTransform_Button_Image_Container btn_deleteAll => m_btn_deleteAll;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_claimAll;
        public RectTransform_Button_Image_Container btn_claimAll => m_btn_claimAll;
        #endregion

        /// <summary>
        /// Serializable holder for the template row and its pool. Instances are handed out by
        /// GetInstance and returned by CacheInstance, and ReleaseList destroys them.
        /// </summary>
        [Serializable]
		public class RectTransform_MailUI_mailitem_Container {

			[SerializeField]
			private GameObject m_GameObject;
            
			[SerializeField]
			private RectTransform m_rectTransform;
            
            public GameObject gameObject => m_GameObject;
            public RectTransform rectTransform => m_rectTransform;

            [SerializeField]
            private MailUI_mailitem m_mailitem;
            public MailUI_mailitem mailitem => m_mailitem;

#region ClassObjectCache
            /// <summary>
            /// Every instance handed out by GetInstance, whether reused or new. It is used by the
            /// parameterless CacheInstanceList and by ReleaseList.
            /// </summary>
            public List<MailUI_mailitem> mCachedList = new List<MailUI_mailitem>();
            
            /// <summary>
            /// Dequeues until it finds a live instance. Unity's Equals(null) is true for destroyed
            /// objects, so destroyed entries are dropped. If none is left it instantiates the
            /// template and calls InternalInit. The copy takes the template's parent and local
            /// position, rotation and scale, and goes right after the template unless ignoreSibling
            /// puts it last.
            /// </summary>
            public MailUI_mailitem GetInstance(bool ignoreSibling = false) {
                MailUI_mailitem instance = null;
                if (mCachedInstances != null) {
                    // The loop condition is tested before the first Dequeue. Instance starts null,
                    // so at least one dequeue happens whenever the queue is non-empty.
                    for ( ; (instance == null || instance.Equals(null)) && mCachedInstances.Count > 0; instance = mCachedInstances.Dequeue()) {
                    }
                }

                if (instance == null || instance.Equals(null)) {
                    instance = GameObject.Instantiate(m_mailitem);
                    instance.InternalInit();
                }

                var refTrans = m_mailitem.transform;
                var realTrans = instance.transform;
                realTrans.SetParent(refTrans.parent);
                realTrans.localPosition = refTrans.localPosition;
                realTrans.localRotation = refTrans.localRotation;
                realTrans.localScale = refTrans.localScale;
                
                if (!ignoreSibling) {
	                realTrans.SetSiblingIndex(refTrans.GetSiblingIndex() + 1);
                }
                else {
	                realTrans.SetAsLastSibling();
                }
                
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Returns false for a null or destroyed instance, and for one already queued, so an
            /// instance is never pooled twice. Otherwise it hides the instance, enqueues it and
            /// returns true. Contains is a linear scan of the queue.
            /// </summary>
            public bool CacheInstance(MailUI_mailitem instance) {
                if (instance == null || instance.Equals(null)) {
                    return false;
                }

                // The queue is created lazily on the first return, which is why GetInstance checks
                // it for null.
                if (mCachedInstances == null) {
                    mCachedInstances = new Queue<MailUI_mailitem>();
                }

                if (mCachedInstances.Contains(instance)) {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides the container's own GameObject, pools each listed instance, then clears the
            /// caller's list.
            /// </summary>
            public void CacheInstanceList(List<MailUI_mailitem> instanceList) {
	            gameObject.SetActive(false);
                foreach (var instance in instanceList) {
                    CacheInstance(instance);
                }

                instanceList.Clear();
            }

            /// <summary>
            /// Same as the overload, but it pools everything GetInstance handed out and then clears
            /// mCachedList.
            /// </summary>
            public void CacheInstanceList() {
	            gameObject.SetActive(false);
                foreach (var instance in mCachedList) {
                    CacheInstance(instance);
                }

                mCachedList.Clear();
            }
            
            private Queue<MailUI_mailitem> mCachedInstances;

            /// <summary>
            /// Destroys every handed-out instance still present. Destroyed objects left in
            /// mCachedInstances fail GetInstance's Equals(null) test and are skipped there.
            /// </summary>
            public void ReleaseList() {
                foreach (var item in mCachedList) {
                    if (item != null) {
						item.InternalRelease();
                        GameObject.Destroy(item.gameObject);
                    }
                }
                mCachedList.Clear();
            }

#endregion
		}
		
		
		/// <summary>
		/// The window's release hook destroys all mail rows through the container.
		/// </summary>
		protected override void OnReleaseList() {
			mailitem.ReleaseList();
		}
		
	}
}
