/*
 * Shows per-level rewards. A horizontal strip holds one icon per level from DYPassMgr.FirstPass up
 * to m_SelectPassIdMax, and below it sit the selected level's name and its time-based reward row.
 * InitOnceInfo measures the viewport, sizes the strip content by hand and places each icon, then
 * jumps the content so the selected icon sits at the viewport centre. The arrow buttons move the
 * selection one step through PassIconNodeClickCallback, which tweens the content and rescales
 * icons when the tween ends. Every selection change keeps index = id - FirstPass, parks icons
 * outside the selected ±1 window under m_cache and rebuilds the reward row. Icons, reward nodes
 * and pass entries come from nested pool containers that reuse hidden instances before
 * instantiating the serialized template.
 */
using UnityEngine;
using MELVILIX.DataMgr;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;


namespace MELVILIX
{
    ///<summary>
    /// PassRewardsUI
    ///</summary>
    public class PassRewardsUI : DYBaseUI
    {
        [SerializeField] private float LIMIT_VELOCITY_X = 20;
        private float ELASTICE_LIMIT_VELOCITY_X = 5;
        [SerializeField] private float TO_CENTER_DERATION = 0.1f;
        private float m_ScorllHorizontalX = -1;
        /// <summary>
        /// Scale given to each reward item icon in InitSelPassRewards through
        /// m_RewardNodeLocalScale.
        /// </summary>
        private const float REWARD_NODE_SCALE = 1.25f;
        /// <summary>
        /// Smallest icon scale, used for any icon half a viewport or more from the centre and as
        /// the far end of the linear falloff in UpdatePassIconScale.
        /// </summary>
        private const float PASSICON_NODE_SCALE = 0.8f;
        /// <summary>
        /// Icon scale when its centre sits exactly on the viewport centre.
        /// </summary>
        private const float PASSICON_NODE_SEL_SCALE = 1.0f;
        /// <summary>
        /// One icon per level from FirstPass to m_SelectPassIdMax, in order, so a list position
        /// equals a level id minus FirstPass.
        /// </summary>
        private List<PassRewardsUI_btn_passIcon> m_PassIconNodeList;
        /// <summary>
        /// Reward nodes shown for the selected level, in timeRewards pair order; OnClickReward and
        /// UpdateSelPassRewards index into it with the same pair index.
        /// </summary>
        private List<PassRewardsUI_btn_passRewards> m_RewardNodeList;
        /// <summary>
        /// Item icons reused by position across level switches: entry i moves under whichever
        /// reward node is at position i, and new entries are created only when a level has more
        /// rewards than any shown before.
        /// </summary>
        private List<ItemIconNode> m_RewardItemIconNodeList;

        private int m_SelectPassId; // 当前显示的关卡
        private int m_SelectPassIndex; // 当前显示的关卡 索引
        /// <summary>
        /// Last valid icon index, m_SelectPassIdMax minus FirstPass; the right arrow stops here.
        /// </summary>
        private int m_SelectPassIndexMax;
        /// <summary>
        /// Highest level id shown: the lower of the id after the next usable one and the common end
        /// level.
        /// </summary>
        private int m_SelectPassIdMax;
        private Vector3 m_RewardNodeLocalScale;
        private Vector3 m_PassIconNodeLocalScale;

        // 滑动方面
        private ScrollRect m_PassNodeScroll;
        private float m_PassLayoutLeft;  // 起始 距离最左侧距离
        private float m_PassLayoutRight; // 起始 距离最右侧距离
        /// <summary>
        /// Gap between icons, read from the content's HorizontalLayoutGroup, or 30 if it has none.
        /// </summary>
        private float m_PassLayoutSpaceing;
        /// <summary>
        /// Viewport width; every centring and scaling formula measures against half of it.
        /// </summary>
        private float m_PassViewportW;
        private float m_PassViewportH;
        /// <summary>
        /// Width of one icon, taken from the template.
        /// </summary>
        private float m_PassItemNodeW;

        private bool m_isLimitSpeed;
        private bool m_IsScrolling;

        /// <summary>
        /// Content width computed by hand in InitOnceInfo because the ContentSizeFitter is switched
        /// off; node positions and scale distances are measured from its half.
        /// </summary>
        private float m_PassIconContentWidth;
        /// <summary>
        /// True while a DOTween move of the content runs; both arrow handlers ignore clicks until
        /// the sequence's end callback clears it.
        /// </summary>
        private bool m_IsTweening;

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            this.ChangeLanguage();
        }

        [SerializeField]
        RectTransform_Container  m_cache;
        [SerializeField]
        RectTransform_Button_Image_Container  m_btn_close;
        [SerializeField]
        RectTransform_Container  m_passcontent;
        [SerializeField]
        RectTransform_PassRewardsUI_pass_Container m_pass;
        [SerializeField]
        RectTransform_Text_Container  m_txt_passTltle;
        [SerializeField]
        RectTransform_Container  m_passNode;
        [SerializeField]
        RectTransform_Container  m_passIcon_content;
        [SerializeField]
        RectTransform_PassRewardsUI_btn_passIcon_Container m_btn_passIcon;
        [SerializeField]
        RectTransform_Button_Container  m_btn_left;
        [SerializeField]
        RectTransform_Image_Container  m_leftRP;
        [SerializeField]
        RectTransform_Button_Container  m_btn_right;
        [SerializeField]
        RectTransform_Image_Container  m_rightRP;
        [SerializeField]
        RectTransform_PassRewardsUI_btn_passRewards_Container m_btn_passRewards;
        /// <summary>
        /// Builds the view once, and the order matters: InitCompAgr's measurements feed the content
        /// width, that width must be set before CalPassIconNodePos places nodes, and the jump and
        /// caching need the nodes placed.
        /// </summary>
        protected override void InitOnceInfo()
        {
            m_IsScrolling = false;
            m_RewardNodeLocalScale = Vector3.one * REWARD_NODE_SCALE;
            m_PassIconNodeLocalScale = Vector3.one * PASSICON_NODE_SCALE;
            m_PassIconNodeList = new List<PassRewardsUI_btn_passIcon>();
            m_RewardNodeList = new List<PassRewardsUI_btn_passRewards>();
            m_RewardItemIconNodeList = new List<ItemIconNode>();
            // Adding 1 lets the strip end one level past the id GetNextUsablePassId returns,
            // unless the common end level comes first.
            int usableId = Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId() + 1; // 关卡id 
            int endPassId = Global.gApp.gSystemMgr.gPassMgr.GetCommonEndPassID();
            m_SelectPassIdMax = Math.Min(usableId, endPassId); // m_SelectPassIdMax之后(没通过的关卡) 的关卡都不显示
            int passId = (Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.MainUI) as NMainUi).GetCurSelectPassId();
            // An id from the main UI below FirstPass falls back to the highest shown level.
            m_SelectPassId = (passId < DYPassMgr.FirstPass) ? m_SelectPassIdMax : passId;
            m_SelectPassIndexMax = m_SelectPassIdMax - DYPassMgr.FirstPass;
            // Reduces to m_SelectPassId - FirstPass; e.g. FirstPass 1, max id 10, selected 7: 9 -
            // (10 - 7) = 6.
            m_SelectPassIndex = m_SelectPassIndexMax - (m_SelectPassIdMax - m_SelectPassId);
            InitCompAgr();
            InitPassIconView();


            // The fitter is disabled so it does not resize the content over the width set below;
            // icons are positioned by hand.
            var btn_passIcon_content_CSF = m_passIcon_content.gameObject.GetComponent<UnityEngine.UI.ContentSizeFitter>();
            if (btn_passIcon_content_CSF != null)
                btn_passIcon_content_CSF.enabled = false;

            var passIconCnt = m_PassIconNodeList.Count;

            // Strip width is all icons plus both side paddings plus the gaps between icons. With
            // viewport 600, icon 200, spacing 30 and 3 icons, padding is 200 each side, so 600 +
            // 400 + 60 = 1060; Math.Max keeps the gap count at zero for an empty list.
            m_PassIconContentWidth = (m_PassItemNodeW * passIconCnt + m_PassLayoutLeft +
                                      m_PassLayoutRight + m_PassLayoutSpaceing * Math.Max(0, passIconCnt - 1));

            m_passIcon_content.rectTransform.sizeDelta = new Vector2(m_PassIconContentWidth, m_PassViewportH);


            // Places every node once; nodes later brought back from the cache are placed again by
            // CacheOutViewPassIconNode.
            for (var i = 0; i < passIconCnt; i++)
            {
                this.CalPassIconNodePos(i);
            }

            InitSelPassName();
            InitSelPassRewards();
            // Jumps without a tween so the view opens already centred on the selected level, with
            // icon scales applied at once.
            UpdatePassIconContentAnchoredPosition(false);
            // Runs after the jump and leaves only the selected icon and its two neighbours under
            // the content.
            CacheOutViewPassIconNode();
            InitUiEvent();
            TryChangeBtnVisable();
            Global.Log(
                $"PassRewards: m_SelectPassId = {m_SelectPassId} , m_PassIconNodeList.Count = {m_PassIconNodeList.Count} , m_SelectPassIndex = {m_SelectPassIndex}");

            base.InitOnceInfo();
        }

        /// <summary>
        /// 初始化滑动控件
        /// </summary>
        private void InitCompAgr()
        {
            m_IsTweening = false;
            var HGroup = m_passIcon_content.gameObject.GetComponent<HorizontalLayoutGroup>();
            m_PassViewportW = m_passNode.rectTransform.rect.width;
            m_PassViewportH = m_passNode.rectTransform.rect.height;
            m_PassItemNodeW = btn_passIcon.rectTransform.rect.width;
            // The padding is half the space left beside one centred icon, so icon 0 sits in the
            // middle of the viewport when the content is at x = 0; viewport 600 and icon 200 give
            // 200 on each side.
            m_PassLayoutLeft = (m_PassViewportW - m_PassItemNodeW) / 2f;
            m_PassLayoutRight = m_PassLayoutLeft;
            m_PassLayoutSpaceing = (HGroup != null) ? HGroup.spacing : 30f;

            m_PassNodeScroll = m_passNode.gameObject.GetComponent<ScrollRect>();

            // With the ScrollRect off the user cannot drag the content; it moves only through
            // UpdatePassIconContentAnchoredPosition.
            m_PassNodeScroll.enabled = false;
        }

        private void InitUiEvent()
        {
            m_btn_close.button.AddOnClick(OnClickClose);

            m_btn_left.button.AddOnClick(OnClickLeftBtn);
            m_btn_right.button.AddOnClick(OnClickRightBtn);
        }


        /// <summary>
        /// ClearPassIconNodeList sets the icon list to null, so nothing that reads
        /// m_PassIconNodeList may run after this until InitOnceInfo builds a new list.
        /// </summary>
        public override void Release()
        {
            ClearPassIconNodeList();
            ClearRewardNodeList();
            ClearItemIconNodeList();


            base.Release();
        }

        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
        }

        /// <summary>
        /// contentview 是否在左、右弹性区域
        /// </summary>
        /// <returns>true：是，false：不是</returns>
        private bool IsInElasticArea()
        {
            // Before initialisation the sizes are not measured, so the answer is false.
            if (!Inited)
                return false;

            var cueAnchoredPosX = m_passIcon_content.rectTransform.anchoredPosition.x;
            // With viewport 600, icon 200, spacing 30 and three icons: true for -200 ≤ x ≤ 200 or
            // x < -260, false for x from -260 up to just under -200 and for x above 200.
            var rightThreshold = -m_PassIconContentWidth + m_PassViewportW;

            return (Math.Abs(cueAnchoredPosX) <= m_PassLayoutLeft ||
                    cueAnchoredPosX < rightThreshold + m_PassLayoutRight);
        }

        /// <summary>
        /// 停止滚动后 时 跳转
        /// </summary>
        /// <returns></returns>
        private bool CanTryToCenter()
        {
            if (!Inited)
                return false;

            var cueAnchoredPosX = m_passIcon_content.rectTransform.anchoredPosition.x;
            // Same example sizes: bottom is -100 - 100 = -200 and top is -460 + 100 = -360, so
            // only -360 < x < -200 returns true.
            var bottomThreshold = -m_PassItemNodeW / 2f - m_PassLayoutLeft / 2f;
            var topThreshold = -m_PassIconContentWidth + m_PassViewportW + m_PassLayoutRight / 2f;
            var canTryToCenter = false;
            if (cueAnchoredPosX < bottomThreshold && cueAnchoredPosX > topThreshold)
                canTryToCenter = true;

            return canTryToCenter;
        }

        /// <summary>
        /// Walks backwards. Any node with a parent, including those parked under m_cache, goes back
        /// to the pool, and a node with no parent is destroyed at once; the list is then dropped.
        /// </summary>
        private void ClearPassIconNodeList()
        {
            if (m_PassIconNodeList == null || m_PassIconNodeList.Count < 1)
                return;

            for (int i = m_PassIconNodeList.Count - 1; i >= 0; i--)
            {
                var passNode = m_PassIconNodeList[i];
                if (passNode.transform.parent != null)
                    btn_passIcon.CacheInstance(passNode);
                else
                    GameObject.DestroyImmediate(passNode.gameObject);
            }

            m_PassIconNodeList.Clear();
            m_PassIconNodeList = null;
        }

        /// <summary>
        /// Returns every reward node to its pool and empties the list but keeps it, because
        /// InitSelPassRewards refills it on each level change; item icons parented under these
        /// nodes stay attached.
        /// </summary>
        private void ClearRewardNodeList()
        {
            if (m_RewardNodeList == null || m_RewardNodeList.Count < 1)
                return;

            foreach (var rewardNode in m_RewardNodeList)
            {
                btn_passRewards.CacheInstance(rewardNode);
            }

            m_RewardNodeList.Clear();
        }


        /// <summary>
        /// Only forgets the item icon references; the icons themselves stay under their reward
        /// nodes.
        /// </summary>
        private void ClearItemIconNodeList()
        {
            m_RewardItemIconNodeList.Clear();
        }

        /// <summary>
        /// Animated selection change: index first, id derived as FirstPass + index, nearby icons
        /// restored to the content before the tween, whose end callback applies the scales.
        /// </summary>
        private void PassIconNodeClickCallback(int index)
        {
            m_SelectPassIndex = index; // passNode 在滚动加载列表中的位置
            m_SelectPassId = DYPassMgr.FirstPass + index;
            CacheOutViewPassIconNode();
            InitSelPassName();
            InitSelPassRewards();
            UpdatePassIconContentAnchoredPosition(true);
        }


        private void OnClickClose()
        {
            Global.gApp.gUiMgr.CloseUI(DYUICfg.PassRewardsUI);
        }

        private void OnClickReward(int index)
        {
            var passId = m_SelectPassId;
            var passData = Global.gApp.gGameData.PassDataN.Get(passId);
            // timeRewards holds pairs of seconds then reward id, so reward i reads its id at 2i +
            // 1; index 2 reads element 5.
            var rewardCnt = passData.timeRewards.Length / 2;

            var rewardId = passData.timeRewards[index * 2 + 1];
            var passRewardDto = Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItemDTO(passId, rewardId);
            var passReward = Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItem(rewardId);

            // An unclaimed reward is claimed, shown in the get-item popup and only its own node
            // refreshed; locked or received rewards open the item description instead.
            if (passRewardDto.state == (int) DYPassRewardsState.UnClaim)
            {
                List<DYItemDTO> items = Global.gApp.gSystemMgr.gPassRewardsMgr.ReceiveRewardVB(passId, index);
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI)
                    .ShowReward(items,null,DYBehaviorTypeConstVal.PASS_REWARDS);

                UpdateSelPassRewards(index);
            }
            else
            {
                var itemId = passReward.content[0];
                // The displayed count passes through DropGoldCount before ItemDescUI shows it.
                var itemCnt = MELVILIX.DataMgr.DYDropMgr.DropGoldCount(itemId, passReward.content[1]);
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI).ShowDes(itemId, itemCnt);
            }
        }

        /// <summary>
        /// 向左的按钮 关卡--
        /// </summary>
        private void OnClickLeftBtn()
        {
            // Stops at the first level.
            if (m_SelectPassIndex <= 0)
                return;

            // Keeps a second move from starting while the content is still tweening.
            if (m_IsTweening)
                return;

            var passIndex = m_SelectPassIndex - 1;
            PassIconNodeClickCallback(passIndex);
            // Arrows and their red dots are refreshed after the selection moves so they match the
            // new index.
            TryChangeBtnVisable();
        }

        /// <summary>
        /// 向右的按钮 关卡++
        /// </summary>
        private void OnClickRightBtn()
        {
            if (m_IsTweening)
                return;

            // Index m_SelectPassIndexMax is the last icon, so there is nothing further right.
            if (m_SelectPassIndex >= m_SelectPassIndexMax)
                return;


            var passIndex = m_SelectPassIndex + 1;
            PassIconNodeClickCallback(passIndex);
            TryChangeBtnVisable();
        }

        /// <summary>
        /// 切换 左右按钮可见状态
        /// </summary>
        private void TryChangeBtnVisable()
        {
            // Each arrow hides at its end of the range; with a single level both hide.
            var selectPassLe = m_SelectPassIndex <= 0;
            var selectPassGe = m_SelectPassIndex >= m_SelectPassIndexMax;
            m_btn_left.gameObject.SetActive(!selectPassLe);
            m_btn_right.gameObject.SetActive(!selectPassGe);
            UpdateChangeBtnRP();
        }

        /// <summary>
        /// 更新左右 切换可红点
        /// </summary>
        private void UpdateChangeBtnRP()
        {
            var leftRP = false;
            // The left dot covers FirstPass up to the level before the selection, the right dot
            // covers the level after it up to m_SelectPassIdMax; a range that would be empty is
            // skipped and its dot stays off.
            if (m_SelectPassId > DYPassMgr.FirstPass)
                leftRP = Global.gApp.gSystemMgr.gPassRewardsMgr.HaveRedTips(DYPassMgr.FirstPass, m_SelectPassId - 1);

            var rightRP = false;
            if (m_SelectPassId < m_SelectPassIdMax)
                rightRP = Global.gApp.gSystemMgr.gPassRewardsMgr.HaveRedTips(m_SelectPassId + 1, m_SelectPassIdMax);

            m_leftRP.gameObject.SetActive(leftRP);
            m_rightRP.gameObject.SetActive(rightRP);
        }

        /// <summary>
        /// Example with icon 200, left padding 200, spacing 30 and content 1060: index 0 gives 200
        /// + 100 - 530 = -230, index 1 gives 0, index 2 gives 230.
        /// </summary>
        private void CalPassIconNodePos(int index)
        {
            var trans = m_PassIconNodeList[index].rectTransform();

            // 当前关 锚点x坐标 = 宽度 * 几个 + 起始布局 + 宽度/2（到图标中心） + 中间距离 * 几个 - content一半距离（减去是因为锚点设定的）

            var pos_x = m_PassItemNodeW * index + m_PassLayoutLeft + m_PassItemNodeW / 2f +
                        m_PassLayoutSpaceing * index - m_PassIconContentWidth / 2f;
            trans.anchoredPosition = new Vector2(pos_x, 0);
        }

        /// <summary>
        /// 计算要跳转的Id
        /// </summary>
        private void CalNewSelectPassIconIndex()
        {
            var cueAnchoredPosX = m_passIcon_content.rectTransform.anchoredPosition.x;
            var newSelectPassIconIndex = 0;
            // At or right of x = 0 the first icon is chosen; at or past the right limit, viewport
            // minus content width, the last one.
            if (cueAnchoredPosX >= 0)
                newSelectPassIconIndex = 0;
            else if (cueAnchoredPosX <= m_PassViewportW -
                m_PassIconContentWidth
            )
                newSelectPassIconIndex = m_PassIconNodeList.Count - 1;
            else
                newSelectPassIconIndex = (int) ((Math.Abs(cueAnchoredPosX) + m_PassViewportW / 2 +
                                                 m_PassLayoutSpaceing - m_PassLayoutLeft) /
                                                (m_PassItemNodeW + m_PassLayoutSpaceing));

            // Middle case with viewport 600, icon 200, spacing 30: x = -230 gives (230 + 300 + 30
            // - 200) / 230 ≈ 1.57, so index 1; x = -99 gives 229 / 230, truncated to 0. The clamps
            // keep the result inside the list.
            newSelectPassIconIndex = Mathf.Min(newSelectPassIconIndex, m_PassIconNodeList.Count - 1);
            newSelectPassIconIndex = Mathf.Max(newSelectPassIconIndex, 0);

            // The name, rewards and caching are rebuilt only when the nearest icon changes; unlike
            // PassIconNodeClickCallback this neither moves the content nor rescales icons.
            if (newSelectPassIconIndex == m_SelectPassIndex)
                return;

            m_SelectPassIndex = newSelectPassIconIndex;
            m_SelectPassId = DYPassMgr.FirstPass + newSelectPassIconIndex;
            CacheOutViewPassIconNode();
            InitSelPassName();
            InitSelPassRewards();
        }

        /// <summary>
        /// 旧数据 缓存
        /// </summary>
        private void CacheOutViewPassIconNode()
        {
            for (int i = 0, len = m_PassIconNodeList.Count; i < len; i++)
            {
                // Only the selected icon and its immediate neighbours stay under the content;
                // every other icon is parked under m_cache, out of the strip but not destroyed.
                if (i < m_SelectPassIndex - 1 || i > m_SelectPassIndex + 1)
                {
                    m_PassIconNodeList[i].gameObject.transform.SetParent(m_cache.rectTransform);
                }
                else
                {
                    // A node returning from the cache goes back at sibling i + 1 and is positioned
                    // again, because SetParent keeps its world position and its old anchored
                    // position no longer fits the content.
                    if (m_PassIconNodeList[i].gameObject.transform.parent == m_cache.rectTransform)
                    {
                        m_PassIconNodeList[i].gameObject.transform.SetParent(m_passIcon_content.rectTransform);
                        m_PassIconNodeList[i].transform.SetSiblingIndex(i + 1);
                        CalPassIconNodePos(i);
                    }
                }
            }
        }

        /// <summary>
        /// 选中的节点 缩放
        /// </summary>
        private void UpdateSelPassIconNodeScale()
        {
            var count = m_PassIconNodeList.Count;


            // Only the three icons that CacheOutViewPassIconNode keeps in the content are
            // rescaled; the neighbours are range-checked, while the selected index is used
            // directly.
            var indexLeft = m_SelectPassIndex - 1;
            var indexRight = m_SelectPassIndex + 1;

            if (indexLeft >= 0 && indexLeft < count)
                UpdatePassIconScale(m_PassIconNodeList[indexLeft]);
            UpdatePassIconScale(m_PassIconNodeList[m_SelectPassIndex]);
            if (indexRight >= 0 && indexRight < count)
                UpdatePassIconScale(m_PassIconNodeList[indexRight]);
        }

        private void UpdatePassIconScale(PassRewardsUI_btn_passIcon node)
        {
            // Turns the node's centre-relative x into a distance from the content's left edge;
            // adding the content's x then gives its place in the viewport.
            var m_ContentVX = node.rectTransform().anchoredPosition.x + m_PassIconContentWidth / 2f;
            var absNodeDis = Math.Abs(m_passIcon_content.rectTransform.anchoredPosition.x + m_ContentVX - m_PassViewportW / 2f);
            if (absNodeDis >= m_PassViewportW / 2f)
            {
                node.transform.localScale = m_PassIconNodeLocalScale;
                return;
            }

            // Scale falls linearly from 1.0 at the centre to 0.8 at half a viewport away. With
            // viewport 600, a node 230 from the centre gets 1.0 - 0.2 * 460 / 600 ≈ 0.847; at 300
            // it would be 0.8, matching the early return.
            var scaleDelta = -(1 - PASSICON_NODE_SCALE) * absNodeDis * 2 / m_PassViewportW;
            var scale = PASSICON_NODE_SEL_SCALE + scaleDelta;
            node.transform.localScale = Vector3.one * scale;
        }

        /// <summary>
        /// 更新可滚动视图位置 
        /// </summary>
        /// <param name="useDoTween"></param>
        /// <param name="duration">时长</param>
        private void UpdatePassIconContentAnchoredPosition(bool useDoTween = false, float duration = 0.25f,
            float minDis = 0.0f)
        {
            var anchoredPosition = CalPassIconContentAnchoredPosition();
            // The immediate jump rescales the icons at once. The tweened path moves the content
            // and rescales the icons when the sequence ends.
            if (!useDoTween)
            {
                m_passIcon_content.rectTransform.anchoredPosition = anchoredPosition;
                UpdateSelPassIconNodeScale();
                return;
            }

            // Set before the sequence starts so arrow clicks during the move are ignored until the
            // callback clears it.
            m_IsTweening = true;
            // DOTween sequences start playing on their own by default, so no explicit Play call is
            // made.
            var tween = DOTween.Sequence();
            tween.Append(DOTweenModuleUI.DOAnchorPos(m_passIcon_content.rectTransform,
                anchoredPosition, duration));
            tween.AppendCallback(() =>
            {
                UpdateSelPassIconNodeScale();
                m_IsTweening = false;
            });
        }

        /// <summary>
        /// 计算scrllview跳转 位置 next
        /// </summary>
        /// <returns></returns>
        private Vector2 CalPassIconContentAnchoredPosition()
        {
            var cWith = m_PassViewportW;
            var vW = m_PassItemNodeW;
            var vGapW = m_PassLayoutSpaceing;
            var posL = m_PassLayoutLeft;

            // The selected icon's centre measured from the content's left edge; negating it and
            // adding half the viewport brings that centre to the viewport middle.
            var posX = posL + vW * m_SelectPassIndex + vGapW * m_SelectPassIndex + vW / 2f;

            // Example with viewport 600, icon 200, spacing 30, padding 200: index 0 gives 0, index
            // 1 gives -(200 + 230 + 100) + 300 = -230, index 2 gives -460, where the right edge of
            // the 1060-wide content meets the viewport's.
            posX = -posX + cWith / 2f;

            // y is kept, so the content only moves horizontally.
            return new Vector2(posX, m_passIcon_content.rectTransform.anchoredPosition.y);
        }

        /// <summary>
        /// 初始化 所有关卡页签
        /// </summary>
        private void InitPassIconView()
        {
            var maxPassId = m_SelectPassIdMax;
            // The template stays hidden; every shown icon is a pooled copy.
            btn_passIcon.gameObject.SetActive(false);
            for (int passId = DYPassMgr.FirstPass; passId <= maxPassId; passId++)
            {
                var passData = Global.gApp.gGameData.PassDataN.Get(passId);
                var passIconNode = btn_passIcon.GetInstance();
                passIconNode.SetPassId(passId);
                passIconNode.btn_icon.image.SetSprite(LoadSprite(passData.rewardsPage), false);
                // Icon red dots start hidden here.
                passIconNode.img_RP.gameObject.SetActive(false);
                passIconNode.gameObject.SetActive(true);
                // Sibling index and IndexInList are both the zero-based position, id minus
                // FirstPass.
                passIconNode.transform.SetSiblingIndex(passId - DYPassMgr.FirstPass);
                passIconNode.IndexInList = passId - DYPassMgr.FirstPass;
                m_PassIconNodeList.Add(passIconNode);
            }
        }


        /// <summary>
        /// 设置选中关卡名
        /// </summary>
        private void InitSelPassName()
        {
            var passData = Global.gApp.gGameData.PassDataN.Get(m_SelectPassId);

            m_txt_passTltle.SetText(ViewHelper.GetPassName(passData));
        }

        /// <summary>
        /// 设置选中关卡奖励
        /// </summary>
        private void InitSelPassRewards()
        {
            var passId = m_SelectPassId;
            var passData = Global.gApp.gGameData.PassDataN.Get(passId);
            // A missing level record returns before anything is cleared, so the previous rewards
            // stay shown.
            if (passData == null)
                return;

            // Old reward nodes go back to the pool first, so the GetInstance calls below reuse
            // them.
            ClearRewardNodeList();
            var rewardCnt = passData.timeRewards.Length / 2;

            for (int i = 0; i < rewardCnt; i++)
            {
                var rewardNode = btn_passRewards.GetInstance();
                var passRewardDto =
                    Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItemDTO(passId,
                        passData.timeRewards[i * 2 + 1]);
                // Even slots hold seconds; integer division gives whole minutes, so 150 s shows as
                // 2.
                var timeS = passData.timeRewards[i * 2] / 60; // S 换成 min
                rewardNode.txt_times.text.SetTips(1076, timeS);
                // Lock hides lightDT, img_received and img_duihao; UnClaim shows only lightDT; any
                // other state shows img_received and img_duihao.
                if (passRewardDto.state == (int) DYPassRewardsState.Lock)
                {
                    rewardNode.lightDT.gameObject.SetActive(false);
                    rewardNode.img_received.gameObject.SetActive(false);
                    rewardNode.img_duihao.gameObject.SetActive(false);
                }
                else if (passRewardDto.state == (int) DYPassRewardsState.UnClaim)
                {
                    rewardNode.lightDT.gameObject.SetActive(true);
                    rewardNode.img_received.gameObject.SetActive(false);
                    rewardNode.img_duihao.gameObject.SetActive(false);
                }
                else
                {
                    rewardNode.lightDT.gameObject.SetActive(false);
                    rewardNode.img_received.gameObject.SetActive(true);
                    rewardNode.img_duihao.gameObject.SetActive(true);
                }

                rewardNode.gameObject.SetActive(true);
                // Overrides the place GetInstance gave, so nodes follow reward order.
                rewardNode.transform.SetSiblingIndex(i);

                var passReward =
                    Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItem(passData.timeRewards[i * 2 + 1]);
                var itemId = passReward.content[0];
                var itemCnt = passReward.content[1];
                ItemIconNode itemCpt = null;
                // An item icon is created only when this position has none yet; otherwise the one
                // from an earlier level moves under this node and is re-initialised with the
                // level-specific drop count.
                if (m_RewardItemIconNodeList.Count < (i + 1))
                {
                    itemCpt = Global.gApp.gSystemMgr.gPassRewardsMgr.InitRewardsItemNode(itemId, passId, itemCnt,
                        rewardNode.gameObject.transform);
                    m_RewardItemIconNodeList.Add(itemCpt);
                }
                else
                {
                    itemCpt = m_RewardItemIconNodeList[i];
                    itemCpt.transform.SetParent(rewardNode.gameObject.transform);
                    var drop = MELVILIX.DataMgr.DYDropMgr.DropGoldCount(itemId, itemCnt,passId);
                    itemCpt.Init(itemId, drop);
                }

                // Scaled up and moved to sibling 0 so it is drawn beneath the node's other
                // children.
                itemCpt.transform.localScale = m_RewardNodeLocalScale;
                itemCpt.transform.SetSiblingIndex(0);
                // The per-item red dot shows only for an unclaimed reward.
                rewardNode.img_RP_item.gameObject.SetActive(passRewardDto.state == (int) DYPassRewardsState.UnClaim);
                m_RewardNodeList.Add(rewardNode);
                var btn = rewardNode.gameObject.GetComponent<UnityEngine.UI.Button>();
                if (btn != null)
                {
                    // A per-iteration copy is captured because a C# for-loop variable is shared by
                    // all closures; capturing i directly would hand the final count to every
                    // handler.
                    int playIndex = i;
                    // Listeners are cleared because a pooled node still carries the handler from
                    // the level shown before.
                    btn.onClick.RemoveAllListeners();
                    btn.onClick.AddListener(() =>
                    {
                        OnClickReward(playIndex);
                    });
                }
            }
        }

        /// <summary>
        /// 更新关卡奖励状态
        /// </summary>
        /// <param name="index"></param>
        private void UpdateSelPassRewards(int index)
        {
            var passId = m_SelectPassId;
            var passData = Global.gApp.gGameData.PassDataN.Get(passId);
            var passRewardDto =
                Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItemDTO(passId,
                    passData.timeRewards[index * 2 + 1]);

            // Refreshes only the node at index after a claim, with the same three states as
            // InitSelPassRewards; index is the pair index OnClickReward received.
            var rewardNode = m_RewardNodeList[index];
            if (passRewardDto.state == (int) DYPassRewardsState.Lock)
            {
                rewardNode.lightDT.gameObject.SetActive(false);
                rewardNode.img_received.gameObject.SetActive(false);
                rewardNode.img_duihao.gameObject.SetActive(false);
            }
            else if (passRewardDto.state == (int) DYPassRewardsState.UnClaim)
            {
                rewardNode.lightDT.gameObject.SetActive(true);
                rewardNode.img_received.gameObject.SetActive(false);
                rewardNode.img_duihao.gameObject.SetActive(false);
            }
            else
            {
                rewardNode.lightDT.gameObject.SetActive(false);
                rewardNode.img_received.gameObject.SetActive(true);
                rewardNode.img_duihao.gameObject.SetActive(true);
            }

            // Clears the selected level's icon red dot.
            m_PassIconNodeList[m_SelectPassIndex].img_RP.gameObject.SetActive(false);
            rewardNode.img_RP_item.gameObject.SetActive(passRewardDto.state == (int) DYPassRewardsState.UnClaim);
        }

        #region test code

        /// <summary>
        /// Virtual list built on pooled pass entries; OnInit gives it a factory that appends each
        /// new entry as the last sibling.
        /// </summary>
        private readonly VirtualList mPassList = new VirtualList();

        protected override void OnInit()
        {
            mPassList.Init(pass.rectTransform, () => pass.GetInstance(true));
        }

        public override void OnShow(IEventArgs args)
        {
            var mainPassInfoList = Global.gApp.gSystemMgr.gPassMgr.GetViewPassList();
            // Every pass entry goes back to the pool before the list is refilled, so the factory's
            // GetInstance calls dequeue them again.
            pass.CacheInstanceList();
            mPassList.UpdateList(new List<IVirtualElementData>(mainPassInfoList));
            // index is incremented before the check, so index - 1 is the zero-based line of the
            // first entry with a reward; if none has one, the list stays where UpdateList left it.
            var index = 0;
            foreach (var info in mainPassInfoList)
            {
                ++index;
                if (info.HasReward())
                {
                    mPassList.ScrollToLine(index - 1);
                    return;
                }
            }
        }

        #endregion



        #region Accessors

        /// <summary>
        /// Read-only accessors for the serialized containers; the class reaches the icon and reward
        /// pools through btn_passIcon and btn_passRewards.
        /// </summary>
        public RectTransform_Container cache
        {
            get { return m_cache; }
        }

        public RectTransform_Button_Image_Container btn_close
        {
            get { return m_btn_close; }
        }

        public RectTransform_Container passcontent
        {
            get { return m_passcontent; }
        }

        public RectTransform_PassRewardsUI_pass_Container pass
        {
            get { return m_pass; }
        }

        public RectTransform_Text_Container txt_passTltle
        {
            get { return m_txt_passTltle; }
        }

        public RectTransform_Container passNode
        {
            get { return m_passNode; }
        }

        public RectTransform_Container passIcon_content
        {
            get { return m_passIcon_content; }
        }

        public RectTransform_PassRewardsUI_btn_passIcon_Container btn_passIcon
        {
            get { return m_btn_passIcon; }
        }

        public RectTransform_Button_Container btn_left
        {
            get { return m_btn_left; }
        }

        public RectTransform_Image_Container leftRP
        {
            get { return m_leftRP; }
        }

        public RectTransform_Button_Container btn_right
        {
            get { return m_btn_right; }
        }

        public RectTransform_Image_Container rightRP
        {
            get { return m_rightRP; }
        }

        public RectTransform_PassRewardsUI_btn_passRewards_Container btn_passRewards
        {
            get { return m_btn_passRewards; }
        }

        #endregion

        #region functions

        /// <summary>
        /// Each container destroys the instances recorded in its mCachedList.
        /// </summary>
        protected override void OnReleaseList()
        {
            btn_passIcon.ReleaseList();
            btn_passRewards.ReleaseList();
            pass.ReleaseList();
        }

        #endregion

        #region Sub Class

        /// <summary>
        /// Pool for icon nodes: a queue of hidden instances ready for reuse, plus mCachedList
        /// recording each instance handed out since it was last cleared.
        /// </summary>
        [System.Serializable]
        public class RectTransform_PassRewardsUI_btn_passIcon_Container
        {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] PassRewardsUI_btn_passIcon m_btn_passIcon;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public PassRewardsUI_btn_passIcon btn_passIcon
            {
                get { return m_btn_passIcon; }
            }

            private Queue<PassRewardsUI_btn_passIcon> mCachedInstances;

            public PassRewardsUI_btn_passIcon GetInstance(bool ignoreSibling = false)
            {
                PassRewardsUI_btn_passIcon instance = null;
                if (mCachedInstances != null)
                {
                    // A destroyed Unity object compares equal to null through Equals, so stale
                    // queue entries are skipped until a live one turns up or the queue runs out.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                // With nothing reusable, a fresh copy of the template is made and initialised
                // once; reused instances skip InternalInit.
                if (instance == null || instance.Equals(null))
                {
                    instance = GameObject.Instantiate(m_btn_passIcon);
                    instance.InternalInit();
                }

                // Each instance takes the template's parent and local transform, then goes right
                // after the template or, with ignoreSibling, to the end.
                Transform src = m_btn_passIcon.transform;
                Transform dst = instance.transform;
                dst.SetParent(src.parent);
                dst.localPosition = src.localPosition;
                dst.localRotation = src.localRotation;
                dst.localScale = src.localScale;
                if (!ignoreSibling)
                {
                    dst.SetSiblingIndex(src.GetSiblingIndex() + 1);
                }
                else
                {
                    dst.SetAsLastSibling();
                }

                instance.gameObject.SetActive(true);
                // Reused instances are added here again, so this list records hand-outs rather
                // than distinct objects.
                mCachedList.Add(instance);

                return instance;
            }

            /// <summary>
            /// Returns false for a null or destroyed instance and for one already queued, so a node
            /// cannot be queued twice; on success it is hidden but keeps its parent.
            /// </summary>
            public bool CacheInstance(PassRewardsUI_btn_passIcon instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<PassRewardsUI_btn_passIcon>();
                }

                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides the template too, caches every instance in the caller's list and empties that
            /// list.
            /// </summary>
            public void CacheInstanceList(List<PassRewardsUI_btn_passIcon> instanceList)
            {
                this.gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Same for every instance this container handed out; once mCachedList is cleared,
            /// ReleaseList no longer sees them.
            /// </summary>
            public void CacheInstanceList()
            {
                this.gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            private List<PassRewardsUI_btn_passIcon> mCachedList = new List<PassRewardsUI_btn_passIcon>();

            /// <summary>
            /// InternalRelease runs before Destroy, which Unity defers until after the current
            /// update loop.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                }

                mCachedList.Clear();
            }
        }

        /// <summary>
        /// Same pooling scheme for reward nodes; InitSelPassRewards reorders each node with
        /// SetSiblingIndex after GetInstance has placed it.
        /// </summary>
        [System.Serializable]
        public class RectTransform_PassRewardsUI_btn_passRewards_Container
        {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] PassRewardsUI_btn_passRewards m_btn_passRewards;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public PassRewardsUI_btn_passRewards btn_passRewards
            {
                get { return m_btn_passRewards; }
            }

            private Queue<PassRewardsUI_btn_passRewards> mCachedInstances;

            public PassRewardsUI_btn_passRewards GetInstance(bool ignoreSibling = false)
            {
                PassRewardsUI_btn_passRewards instance = null;
                if (mCachedInstances != null)
                {
                    // Destroyed entries are skipped as in the icon pool.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = GameObject.Instantiate(m_btn_passRewards);
                    instance.InternalInit();
                }

                Transform src = m_btn_passRewards.transform;
                Transform dst = instance.transform;
                dst.SetParent(src.parent);
                dst.localPosition = src.localPosition;
                dst.localRotation = src.localRotation;
                dst.localScale = src.localScale;
                if (!ignoreSibling)
                {
                    dst.SetSiblingIndex(src.GetSiblingIndex() + 1);
                }
                else
                {
                    dst.SetAsLastSibling();
                }

                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);

                return instance;
            }

            /// <summary>
            /// ClearRewardNodeList calls this for each shown node; a node already queued is
            /// ignored.
            /// </summary>
            public bool CacheInstance(PassRewardsUI_btn_passRewards instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<PassRewardsUI_btn_passRewards>();
                }

                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<PassRewardsUI_btn_passRewards> instanceList)
            {
                this.gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                this.gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            private List<PassRewardsUI_btn_passRewards> mCachedList = new List<PassRewardsUI_btn_passRewards>();

            /// <summary>
            /// Reached on release through OnReleaseList.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                }

                mCachedList.Clear();
            }
        }

        /// <summary>
        /// Pool backing the virtual list in the test region; its entries come from
        /// GetInstance(true), so each is appended as the last sibling.
        /// </summary>
        [System.Serializable]
        public class RectTransform_PassRewardsUI_pass_Container
        {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] PassRewardsUI_pass m_pass;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public PassRewardsUI_pass pass
            {
                get { return m_pass; }
            }

            private Queue<PassRewardsUI_pass> mCachedInstances;

            public PassRewardsUI_pass GetInstance(bool ignoreSibling = false)
            {
                PassRewardsUI_pass instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = GameObject.Instantiate(m_pass);
                    instance.InternalInit();
                }

                Transform src = m_pass.transform;
                Transform dst = instance.transform;
                dst.SetParent(src.parent);
                dst.localPosition = src.localPosition;
                dst.localRotation = src.localRotation;
                dst.localScale = src.localScale;
                if (!ignoreSibling)
                {
                    dst.SetSiblingIndex(src.GetSiblingIndex() + 1);
                }
                else
                {
                    dst.SetAsLastSibling();
                }

                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);

                return instance;
            }

            public bool CacheInstance(PassRewardsUI_pass instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<PassRewardsUI_pass>();
                }

                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<PassRewardsUI_pass> instanceList)
            {
                this.gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// OnShow calls this before UpdateList, hiding the template and returning every
            /// handed-out entry to the queue.
            /// </summary>
            public void CacheInstanceList()
            {
                this.gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            private List<PassRewardsUI_pass> mCachedList = new List<PassRewardsUI_pass>();

            /// <summary>
            /// Reached on release through OnReleaseList.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                }

                mCachedList.Clear();
            }
        }

        #endregion
    }
}
