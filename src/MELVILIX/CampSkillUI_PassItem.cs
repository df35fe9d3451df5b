/*
 * Drives one level row of the camp talent screen. OnInit records the level, looks up that level's
 * talent configs in CampsiteTalentLevelMap and creates one skill node per config from the row's
 * node template. OnUpdateUi compares the main home level with the row's level to show the lock,
 * current and reached markers, then refreshes each node. CampSkillUI creates the rows and calls
 * OnUpdateUi on each whenever data changes. The nested container pools skill nodes the same way
 * the main screen pools rows.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
    public class CampSkillUI_PassItem : DYBaseResUI
    {
        /// <summary>
        /// The owning screen, passed on to each node so that node clicks reach its tips panel.
        /// </summary>
        private CampSkillUI m_CampSkillUI;
        /// <summary>
        /// 当前层级
        /// </summary>
        private int m_Lv;
        /// <summary>
        /// 当前层级下的所有天赋
        /// </summary>
        private List<CampSkillUI_PassItem_skillNode> m_AllSkillNode;

        private DataMgr.DYCampsiteMgr m_CampsiteMgr;
        
        /// <summary>
        /// PassItemBg
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_PassItemBg;
        /// <summary>
        /// img_lockMask
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_lockMask;
        /// <summary>
        /// img_now
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_now;
        /// <summary>
        /// texiao
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_texiao;
        /// <summary>
        /// img_line
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_line;
        /// <summary>
        /// img_lineOK
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_lineOK;
        /// <summary>
        /// img_lock
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_lock;
        /// <summary>
        /// txt_level
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_level;
        /// <summary>
        /// SkillNode
        /// </summary>
        [SerializeField]
        private RectTransform_CampSkillUI_PassItem_skillNode_Container m_skillNode;
        
        /// <summary>
        /// Called once per row from CampSkillUI.OnInitUi, with a level from 1 up to the map's
        /// count.
        /// </summary>
        public void OnInit(DataMgr.DYCampsiteMgr campsiteMgr, CampSkillUI campSkillUI, int lv)
        {
            m_CampsiteMgr = campsiteMgr;
            m_CampSkillUI = campSkillUI;
            m_Lv = lv;
            // The node template is hidden, so only its clones show.
            skillNode.gameObject.SetActive(false);
            
            List<DYCampsiteTalentCfgItem> skillList = null;
            // A level with no map entry hides the row and leaves m_AllSkillNode null, which
            // OnUpdateUi checks for.
            if (!Global.gApp.gGameData.CampsiteTalentLevelMap.TryGetValue(m_Lv, out skillList))
            {
                this.gameObject.SetActive(false);
                return;
            }
            
            m_AllSkillNode = new List<CampSkillUI_PassItem_skillNode>(skillList.Count);
            
            // One node per config, in list order. Each node moves itself to last sibling, so
            // on-screen order follows the list.
            for (int i = 0; i < skillList.Count; i++)
            {
                var node = skillNode.GetInstance();
                m_AllSkillNode.Add(node);
                node.OnInit(m_CampsiteMgr, this, m_CampSkillUI, skillList[i]);
            }
            
            // The label joins two localized texts with a space between them; the second is
            // formatted with the level number.
            m_txt_level.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(29028)) + " " + string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(2019), lv));
            PassItemBg.SetActive(true);
            this.gameObject.SetActive(true);
            // Moving each new row to first sibling puts higher levels above lower ones, which
            // matches the offsets CampSkillUI computes from content height minus level × row
            // height.
            this.transform.SetAsFirstSibling();
        }

        public void OnUpdateUi()
        {
            var curLv = m_CampsiteMgr.GetMainHomeLv();
            // With main home level 3, row 4 shows the lock mask and lock icon. Row 3 shows the
            // current marker and the reached line. Row 2 shows only the reached line.
            m_img_lockMask.gameObject.SetActive(curLv < m_Lv);
            m_img_lock.gameObject.SetActive(curLv < m_Lv);
            m_img_now.gameObject.SetActive(curLv == m_Lv);
            m_img_lineOK.gameObject.SetActive(curLv >= m_Lv);
            // The null check covers rows whose level had no configs.
            for (int i = 0; m_AllSkillNode != null && i < m_AllSkillNode.Count; i++)
            {
                m_AllSkillNode[i].OnUpdate();
            }
        }
        
        /// <summary>
        /// PassItemBg
        /// </summary>
        public RectTransform_Container PassItemBg
        {
            get { return m_PassItemBg; }
        }
        /// <summary>
        /// img_lockMask
        /// </summary>
        public RectTransform_Image_Container img_lockMask
        {
            get { return m_img_lockMask; }
        }
        /// <summary>
        /// img_now
        /// </summary>
        public RectTransform_Image_Container img_now
        {
            get { return m_img_now; }
        }
        /// <summary>
        /// texiao
        /// </summary>
        public RectTransform_Container texiao
        {
            get { return m_texiao; }
        }
        /// <summary>
        /// img_line
        /// </summary>
        public RectTransform_Image_Container img_line
        {
            get { return m_img_line; }
        }
        /// <summary>
        /// img_lineOK
        /// </summary>
        public RectTransform_Image_Container img_lineOK
        {
            get { return m_img_lineOK; }
        }
        /// <summary>
        /// img_lock
        /// </summary>
        public RectTransform_Image_Container img_lock
        {
            get { return m_img_lock; }
        }
        /// <summary>
        /// txt_level
        /// </summary>
        public RectTransform_Text_Container txt_level
        {
            get { return m_txt_level; }
        }
        /// <summary>
        /// SkillNode
        /// </summary>
        public RectTransform_CampSkillUI_PassItem_skillNode_Container skillNode
        {
            get { return m_skillNode; }
        }
        
        /// <summary>
        /// RectTransform_CampSkillUI_PassItem_skillNode_Container
        /// </summary>
        [Serializable]
        public class RectTransform_CampSkillUI_PassItem_skillNode_Container
        {
            /// <summary>
            /// gameObject
            /// </summary>
            [SerializeField]
            private GameObject m_GameObject;
            /// <summary>
            /// rectTransform
            /// </summary>
            [SerializeField]
            private RectTransform m_rectTransform;
            /// <summary>
            /// SkillNode
            /// </summary>
            [SerializeField]
            private CampSkillUI_PassItem_skillNode m_skillNode;

            /// <summary>
            /// Queue of nodes handed back through CacheInstance; it stays null until the first one
            /// is cached.
            /// </summary>
            Queue<CampSkillUI_PassItem_skillNode> mCachedInstances;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public CampSkillUI_PassItem_skillNode skillNode
            {
                get { return m_skillNode; }
            }

            /// <summary>
            /// Same pooling as the row container in CampSkillUI: skips destroyed cached nodes,
            /// clones the template when none are usable, and places the result right after the
            /// template with its local transform.
            /// </summary>
            public CampSkillUI_PassItem_skillNode GetInstance()
            {
                CampSkillUI_PassItem_skillNode instance = null;

                if (null != mCachedInstances)
                {
                    for (; (null == instance || instance.Equals(null)) && mCachedInstances.Count > 0; instance = mCachedInstances.Dequeue()) { }
                }

                if (null == instance || instance.Equals(null))
                {
                    instance = GameObject.Instantiate(m_skillNode);
                }

                var mytf = m_skillNode.transform;
                var otf = instance.transform;

                otf.SetParent(mytf.parent);
                otf.localPosition = mytf.localPosition;
                otf.localRotation = mytf.localRotation;
                otf.localScale = mytf.localScale;
                otf.SetSiblingIndex(mytf.GetSiblingIndex() + 1);

                return instance;
            }

            /// <summary>
            /// Rejects null, destroyed or already queued nodes; otherwise hides the node and queues
            /// it.
            /// </summary>
            public bool CacheInstance(CampSkillUI_PassItem_skillNode instance)
            {
                if (null == instance || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<CampSkillUI_PassItem_skillNode>();
                }

                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);

                mCachedInstances.Enqueue(instance);

                return true;
            }

            public void CacheInstanceList(List<CampSkillUI_PassItem_skillNode> instanceList)
            {
                // Hides the template as well, then queues each node and empties the given list.
                gameObject.SetActive(false);

                foreach (var v in instanceList)
                {
                    CacheInstance(v);
                }
                instanceList.Clear();
            }
        }
    }
}
