/*
 * Shows one round node of the flying chess board: reward icons built from the round's reward list,
 * the round count, and received, light and quality-effect markers. InitData stores the round and
 * builds the icons. When NodeEffect is 1, it also loads a quality effect that stays hidden until a
 * coroutine shows it one second later. Clicking any reward icon calls GetReward, which asks the
 * flying chess manager for the round's state and either claims the reward and calls RefreshState,
 * or opens the clicked icon's details.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 飞行棋界面单个阶段节点数据
    /// </summary>
    public class FlyingChessUI_stageNode : DYBaseResUI
    {
        public DYEvent_FlyChessRoundItem FlyChessRoundItem { get; private set; }

        private ItemIconNode m_ItemIconNode;

		[SerializeField]
		private RectTransform_Container m_RewardNode;
		[SerializeField]
		private RectTransform_Container m_Effect;
		[SerializeField]
		private RectTransform_Image_Container m_received;
		[SerializeField]
		private RectTransform_Container m_light;
		[SerializeField]
		private RectTransform_Text_Container m_conditionNum;
		public RectTransform_Container RewardNode
		{
			get { return m_RewardNode; }
		}
		public RectTransform_Container Effect
		{
			get { return m_Effect; }
		}
		public RectTransform_Image_Container received
		{
			get { return m_received; }
		}
		public RectTransform_Container light
		{
			get { return m_light; }
		}
		public RectTransform_Text_Container conditionNum
		{
			get { return m_conditionNum; }
		}

		public void InitData(DYEvent_FlyChessRoundItem flyChessRoundItem)
        {
            FlyChessRoundItem = flyChessRoundItem;

            InitReward();

            //特效
            GameObject effectNode = null;
            // The effect's quality comes from the item of the first reward id, so a round with an
            // empty reward list gets no effect even when NodeEffect is 1.
            if (FlyChessRoundItem.NodeEffect == 1 && FlyChessRoundItem.reward.Length > 0)
            {
                var itemCfg = Global.gApp.gGameData.ItemDataN.Get(EZMath.IDFloatToInt(FlyChessRoundItem.reward[0]));
                int quality = itemCfg.GetBaseQuality();
				effectNode = UiTools.GetEffect("PrefabsN/Effect/UI/UI_tubiao_pinzhi" + quality, m_Effect.rectTransform, 36);
                effectNode.gameObject.SetActive(false);
            }

            // Started even when effectNode is null, because the coroutine also adapts the effect
            // and light nodes to the parent mask after the delay.
            StartCoroutine(RefreshEffect(effectNode));
        }

        private System.Collections.IEnumerator RefreshEffect(GameObject effect)
        {
            yield return new WaitForSeconds(1.0f);
            if (effect != null)
            {
                effect.gameObject.SetActive(true);
            }

			Transform parentMask = gameObject.transform;
			UiTools.AdapterMask(parentMask, m_Effect.gameObject);
			UiTools.AdapterMask(parentMask, m_light.gameObject);
		}

        /// <summary>
        /// 加载奖励
        /// </summary>
        private void InitReward()
        {
            // Rewards are stored as id, count pairs, so each step reads two entries: a reward list
            // of [id1, n1, id2, n2] yields two icons.
            for (int i = 0; i < FlyChessRoundItem.reward.Length; i += 2)
            {
				// Overwritten on each pass; each icon's click sets it back to that icon, so
				// GetReward opens the details of the icon that was clicked.
				m_ItemIconNode = DYUIResCfg.GetItemIconNode(m_RewardNode.rectTransform);
				// A new local is created on each iteration, so each click closure holds its own
				// icon rather than the last one created.
				var iconNode = m_ItemIconNode;
                m_ItemIconNode.Init(FlyChessRoundItem.reward[i].IDFloatToInt(),
                    FlyChessRoundItem.reward[i + 1]);
                m_ItemIconNode.SetOnClick(() => { m_ItemIconNode = iconNode; GetReward(); });
				m_ItemIconNode.gameObject.AddComponent<ActivityButton>();
            }

            //添加几轮获得的文本显示
            m_conditionNum.SetText(FlyChessRoundItem.round);
        }

        /// <summary>
        /// 获得奖励
        /// </summary>
        private void GetReward()
        {
            var state = Global.gApp.gSystemMgr.gFlyingChessMgr.GetRoundSate(FlyChessRoundItem);
            // Only state 1 claims a reward; RefreshState then re-reads the state so the markers
            // follow whatever the manager now reports.
            if (state == 1)
            {
                var gainRfd = Global.gApp.gSystemMgr.gFlyingChessMgr.GetRoundReward(FlyChessRoundItem);
                if (gainRfd != null)
                {
                    (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI).ShowReward(gainRfd, null, 2006);
                }
				RefreshState();
            }
            else
            {
                m_ItemIconNode.ShowDetails();
            }
        }

        /// <summary>
        /// 刷新的节点数据
        /// </summary>
        public void RefreshState()
        {
            var roundState = Global.gApp.gSystemMgr.gFlyingChessMgr.GetRoundSate(FlyChessRoundItem);
			// State 2 shows the received mark and state 1 shows the light, so at most one is
			// visible; the quality effect shows for states 0 and 2 and hides while the light is
			// on.
			m_received.SetActive(roundState == 2);
			m_light.SetActive(roundState == 1);
			UiTools.AdaptParticlesLayer(m_light.gameObject, 36, false);
			if (FlyChessRoundItem.NodeEffect == 1)
            {
				m_Effect.SetActive(roundState == 2 || roundState == 0);
            }
        }

    }
}
