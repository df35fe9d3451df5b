/*
 * Runs the flying-chess activity screen. Init binds a logic component to each child of the grid
 * parent, places the piece on the current lattice, builds round-reward stage nodes and sizes the
 * progress bar. A draw runs as a timed chain: TryDraw gets the rewards and dice value from the
 * manager, then PlayDiceEffect, PlayDiceAni and DelayMove lead into GridMove. GridMove calls
 * itself once per passed grid through DelayMoveNextGrid, then OverMove and ShowRewardAndRefresh
 * lead into ShowReward, whose popup callback ends the draw. m_IsDraw and m_IsMove mark a running
 * draw, and the timing properties shorten while auto-roll is on. The nested container pools
 * stage-node instances.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MELVILIX
{
    public class FlyingChessUI : DYBaseUI
    {
        /// <summary>
        /// Taken from the grid-bounce DOTweenAnimation's ease curve in OverMove and reused for the
        /// bounce tween started there.
        /// </summary>
        AnimationCurve          m_Curve;
        /// <summary>
        /// Each of these timing properties is evaluated on every read, so switching auto-roll
        /// during a draw changes only the steps not yet scheduled. For example, one grid step
        /// tweens in 0.15 s with auto-roll on and 0.4 s with it off.
        /// </summary>
        private float           m_MoveSpeed => (m_VoluntarilyDraw ? 0.15f : 0.4f);//格子移动时间
        private float           m_FinallyReward => (m_VoluntarilyDraw ? 1f : 1.4f); //大奖弹出界面时间
        private float           m_NormalReward => (m_VoluntarilyDraw ? 0.8f : 1.2f); //普通奖励弹出界面时间
        private float           DiceEffect => (m_VoluntarilyDraw ? 1f : 1.5f);       //骰子特效时间
        /// <summary>
        /// Both branches give 0.6 s, so the dice number stays up just as long whether or not
        /// auto-roll is on.
        /// </summary>
        private float           ShowDiceCount => (m_VoluntarilyDraw ? 0.6f : 0.6f);  //骰子数字展示
        /// <summary>
        /// Holds one entry per GridReward id, in the same order as the children of m_grids. Entries
        /// are looked up by their lattice value.
        /// </summary>
        List<FlyingChessUI_Grid_Logic> m_Grids;
        /// <summary>
        /// Holds only the round rows kept by InitRoundReward, in config order. Indices into this
        /// list are what SetRoundRewardPos and the two index searches use.
        /// </summary>
        List<FlyingChessUI_stageNode>  m_StageNodes;
        /// <summary>
        /// Set in InitRoundReward to the largest round among the kept stage nodes.
        /// </summary>
        int                     m_MaxRound;                 //最大轮数
        /// <summary>
        /// Set to the highest tableLv among the kept stage nodes. RefreshRound uses it to hide the
        /// level-up hint and to cap the board-level icon index.
        /// </summary>
        int                     m_MaxLv;                    //最大等级
        /// <summary>
        /// Created on the first draw and then reused by index on later draws, being moved under
        /// whichever popup the new result needs.
        /// </summary>
        private List<ItemIconNode> m_RewardIconNode;         //格子的道具奖励图标
        /// <summary>
        /// Created on the first grid click and reused for every later click.
        /// </summary>
        private ItemIconNode       m_DesIconNode;            //格子的道具奖励图标
        private bool               m_VoluntarilyDraw;        //自动摇骰子
        private bool               m_SkipDiceAni;            //跳过骰子表现
        /// <summary>
        /// Filled by TryStarDraw's out parameter. It chooses the dice sprite, and PlayDiceEffect
        /// only schedules the roll effect when it is above zero.
        /// </summary>
        private int                m_NowDice;                //当前点数
        /// <summary>
        /// Set together with m_IsDraw in TryDraw and cleared in ShowReward. While it is true,
        /// turning on auto-roll does not start a second draw.
        /// </summary>
        private bool               m_IsMove;                 //是否正在移动
        private GameObject         m_GridEffect1;            //停留到的格子发光效果，起点，终点
        private GameObject         m_GridEffect2;            //停留到的格子发光效果，高级奖励
        private GameObject         m_GridEffect3;            //停留到的格子发光效果，普通格子
        private GameObject         m_Boardlevel;             //棋盘等级特效
        /// <summary>
        /// While it is true, TouchClose and OnOpenTask refuse to act and switch off auto-roll
        /// instead.
        /// </summary>
        private bool               m_IsDraw;                 //是否正在抽奖
        /// <summary>
        /// Index into the manager's passed-grid list for the step in progress. DelayMove resets it
        /// and each finished tween advances it.
        /// </summary>
        private int                m_MoveIndex;              //当前移动到的下标
        /// <summary>
        /// Last shop level applied to the grids. It starts at 0, so the TryUpLv call in Init
        /// applies the current level unless that level is 0.
        /// </summary>
        private int                m_NowLv;                  //当前等级

        [SerializeField] RectTransform_Image_Container                         m_gemicon;                          //骰子图标
        [SerializeField] RectTransform_Container                               m_texiao_shaizi;                    //摇骰子特效
        [SerializeField] RectTransform_Container                               m_lvNode;                           //等级UI
        [SerializeField] RectTransform_Text_Container                          m_lvuptxt;                          //升级提示文本
        [SerializeField] RectTransform_Image_Container                         m_boardlevel;                       //棋盘等级图标
        [SerializeField] RectTransform_Text_Container                          m_nowlv;                            //当前等级
        [SerializeField] RectTransform_Container                               m_texiao_shengji;                   //升级特效
        [SerializeField] RectTransform_Button_Image_Container                  m_OnceBtn;                          //唯一按钮
        [SerializeField] RectTransform_Text_Container                          m_OnceCostTxt;                      //道具消耗的文本

        [SerializeField] RectTransform_Toggle_Container m_Toggel;            //跳过骰子toggle

        [SerializeField] RectTransform_Button_Image_Container                  m_btnAuto;                          //自动投掷按钮
        [SerializeField] RectTransform_Button_Image_Container                  m_autolight;                        //自动骚掷发光
        [SerializeField] RectTransform_Button_Image_Container                  m_btn_back;                         //返回按钮
        [SerializeField] RectTransform_Button_Image_Container                  m_btnTask;                          //任务按钮
        [SerializeField] RectTransform_Image_Container                         m_taskRed;                          //任务红点
        [SerializeField] RectTransform_Text_Container                          m_RundNum;                          //轮数
        [SerializeField] RectTransform_Image_Container                         m_progressBg;                       //进度条卷轴
        [SerializeField] RectTransform_Image_Container                         m_progress2;                       //进度条
        [SerializeField] RectTransform_Image_Container                         m_rewardView;                       //奖励节点展示区域
        [SerializeField] RectTransform_Container                               m_RewardContent;                    //奖励节点Content
        [SerializeField] RectTransform_FlyingChessUI_stageNode_Container       m_stageNode;                        //轮数节点样本
        [SerializeField] RectTransform_Container                               m_Timebg;                           //时间背景
        [SerializeField] RectTransform_Text_Container                          m_timeNum;                          //时间显示
        [SerializeField] RectTransform_Container                               m_GridEffectNode;                   //格子特效的父节点
        [SerializeField] RectTransform_Container                               m_ResidentEffectNode;               //格子常驻特效的父节点
        [SerializeField] RectTransform_Container                               m_gridAnimation;                    //格子弹起动画
        [SerializeField] RectTransform_Container                               m_grids;                            //格子的父节点
        [SerializeField] RectTransform_Container                               m_chessman;                         //移动物体
        [SerializeField] RectTransform_Container                               m_airplane;                         //飞机
        [SerializeField] RectTransform_Image_Container                         m_palyicon;                         //玩家图标
        [SerializeField] RectTransform_Container                               m_rewardDetail;                     //奖励详细
        [SerializeField] RectTransform_Container                               m_itemiconnode;                     //道具icon
        [SerializeField] RectTransform_Container                               m_caption;                          //队长
        [SerializeField] RectTransform_Button_Image_Container                  m_captionIcon;                      //队长图标
        [SerializeField] RectTransform_Image_Container                         m_captionBubble;                    //队长气泡
        [SerializeField] RectTransform_Button_Image_Container                  m_winBig;                           //获得大奖
        [SerializeField] RectTransform_Image_Container                         m_img_rewardBG;                     //大奖底色图标
        [SerializeField] RectTransform_Container                               m_Airplane;                         //飞机节点
        [SerializeField] RectTransform_Container                               m_commonRewards;                    //普通奖励的弹出节点
        [SerializeField] RectTransform_Image_Container                         m_RoundRewitemBG;                   //版图父节点

        /// <summary>
        /// The call order matters here. InitGrid must come before TryUpLv and the lattice lookup,
        /// because both read m_Grids. InitGridEffect must precede ShowGridEffect, and
        /// InitRoundReward must precede RefreshRound and SetRoundRewardPos, which walk
        /// m_StageNodes.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            // Every later step reads the current cycle item, so with none the screen closes before
            // anything is built.
            if (Global.gApp.gSystemMgr.gFlyingChessMgr.InvalidFlyChessCycleItem == null)
            {
                TouchClose();
                return;
            }
            
            Global.gApp.gSystemMgr.gFlyingChessMgr.SetRed(0);
            this.InitGrid();//初始化格子
            TryUpLv();//先初始化一次棋盘形式

            int nowLattice = Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowLattice();
            // The current lattice has to match one of the grids, because the next line reads the
            // found grid's position.
            FlyingChessUI_Grid_Logic nowGrid = m_Grids.Find(item => item.FlyChessItemItem.lattice == nowLattice);//当前所在的格子
            m_chessman.rectTransform.position = nowGrid.transform.position;

            this.InitGridEffect();
            this.ShowGridEffect(nowGrid);


            var heroItem = Global.gApp.gGameData.HeroDataN.Get(Global.gApp.gSystemMgr.gHeroMgr.GetCurFightHero());
            m_palyicon.SetSprite(this.LoadSprite(heroItem.icon), false);
            RefreshCost();//刷新消耗的文本
            ChangeLanguage();

            gameObject.SetActive(true);

            InitRoundReward();//初始化轮数奖励
            RefreshRound();//刷新轮数相关的显示
            m_Toggel.toggle.isOn = m_SkipDiceAni;
            // Must run before SetRoundRewardPos: it forces the reward content's layout, and the
            // node positions that SetRoundRewardPos reads come from that layout.
            SetProgressWidth();//先设置一次进度条的长度
            SetRoundRewardPos();//设置奖励界面的位置
            
            this.AirplaneAni(true);

            StartCoroutine(ForceRebuildLayoutImmediate());

            // The true argument also includes inactive children, so hidden activity buttons get
            // the active id as well.
            ActivityButton[] arrs = gameObject.GetComponentsInChildren<ActivityButton>(true);
            foreach (var a in arrs)
            {
                a.InitListener(Global.gApp.gSystemMgr.gFlyingChessMgr.NowActiveId);
            }
        }

        /// <summary>
        /// Waits 0.1 s of scaled time, then rebuilds the layout of the time background and the
        /// toggle, so their sizes follow text and visibility set after the first layout pass.
        /// </summary>
        IEnumerator ForceRebuildLayoutImmediate()
        {
            yield return new WaitForSeconds(0.1f);
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_Timebg.rectTransform);
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_Toggel.rectTransform);
        }

        //初始化按钮的监听
        protected override void InitOnceInfo() 
        {
            base.InitOnceInfo();
            m_btn_back.SetOnClick(this.TouchClose);
            m_OnceBtn.SetOnClick(this.Draw);
            m_btnAuto.SetOnClick(this.VoluntarilyDraw);
            m_rewardView.gameObject.GetComponent<ScrollRect>().onValueChanged.AddListener(this.MoveProgressBg);
            //任务
            DYEvent_EventListItem item;
            // The second check runs only when CheckOpen succeeds, which is why it can use the item
            // from the out parameter. The button shows only if the quest activity is open and its
            // entrance belongs to this UI's name.
            if (Global.gApp.gSystemMgr.gActivityQuestMgr.CheckOpen(out item) &&
                Global.gApp.gSystemMgr.gActivityMgr.WhetherActivitEntranceInUIShow(item.id, GetName()))
            {
                var cfg = Global.gApp.gSystemMgr.gActivityMgr.GetEntranceIconByActID(item.id);
                // An empty icon path keeps the sprite the button already has.
                if (!cfg.Equals(string.Empty))
                {
                    m_btnTask.SetSprite(this.LoadSprite(cfg));
                }
                m_btnTask.SetActive(true);
                this.UpdateActiveQuestRed();
            }
            else
            {
                m_btnTask.SetActive(false);
            }
            // The click handler is attached in both branches, so it is ready if the button is
            // shown later.
            m_btnTask.SetOnClick(this.OnOpenTask);

            m_captionIcon.SetOnClick(() => {
                UiTools.ShowTipNode(m_captionBubble.gameObject, false);
            });

            // GridMove and PlayDiceEffect read this flag at each step, so changing the toggle in
            // the middle of a move affects the next step only.
            m_Toggel.toggle.onValueChanged.AddListener((bool play) =>
            {
                m_SkipDiceAni = play;
            });
        }
        
        //点击回退
        public override void TouchClose()
        {
            if (m_IsDraw)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID,3615);
                CancelVoluntarilyDraw();
            }
            else
            {
                base.TouchClose();
            }
        }

        //点击任务
        void OnOpenTask()
        {
            if (!m_IsDraw)
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.QuestChangeUI);
            }
            else
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 3615);
                CancelVoluntarilyDraw();
            }
        }

        //飞机动画
        void AirplaneAni(bool isPlay)
        {
            m_airplane.gameObject.GetComponent<DOTweenAnimation>().DORestart();
            if (isPlay)
            {
                m_airplane.gameObject.GetComponent<DOTweenAnimation>().DOPlay();
            }
            else
            {
                m_airplane.gameObject.GetComponent<DOTweenAnimation>().DOPause();
            }
        }

        //移动进度条背景，避免手动滑动的时候，被带走
        void MoveProgressBg(Vector2 v2)
        {
            m_progressBg.rectTransform.position = new Vector3(m_RewardContent.rectTransform.position.x, m_progressBg.rectTransform.position.y, 0);
            Vector3 temPos = m_progressBg.rectTransform.localPosition;
            temPos.z = 0;
            m_progressBg.rectTransform.localPosition = temPos;
        }

        //初始化格子特效
        void InitGridEffect()
        {
            if (m_GridEffect1 == null)
            {
                m_GridEffect1 = UiTools.GetEffect("PrefabsN/Effect/UI/FlyChess/UI_feixingqi_dikuai1", m_GridEffectNode.rectTransform, 36);
                m_GridEffect1.SetActive(false);
            }
            if (m_GridEffect2 == null)
            {
                m_GridEffect2 = UiTools.GetEffect("PrefabsN/Effect/UI/FlyChess/UI_feixingqi_dikuai2", m_GridEffectNode.rectTransform, 36);
                m_GridEffect2.SetActive(false);
            }
            if (m_GridEffect3 == null)
            {
                m_GridEffect3 = UiTools.GetEffect("PrefabsN/Effect/UI/FlyChess/UI_feixingqi_dikuai3", m_GridEffectNode.rectTransform, 36);
                m_GridEffect3.SetActive(false);
            }
        }

        //抽奖按钮
        void Draw()
        {
            if (!TryDraw())
            {
                m_OnceBtn.button.enabled = true;
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID,3610);
                m_VoluntarilyDraw = false;

                if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenByType(DYProto.ACTIVITY_TYPE.ACTIVITYLIMITEDSHOP,out _))
                {
                    //开启礼包界面
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.PurchaseGiftUI);
                }
            }
        }

        //执行抽奖，可否抽奖
        bool TryDraw()
        {
            if (Global.gApp.gSystemMgr.gFlyingChessMgr.CanReduce())
            {
                List<DYItemDTO> reward;
                if (Global.gApp.gSystemMgr.gFlyingChessMgr.TryStarDraw(out reward, out m_NowDice))
                {
                    m_IsDraw = true;
                    m_IsMove = true;
                    
                    // From here the draw button stays disabled and m_IsDraw/m_IsMove stay true
                    // until ShowReward clears them. The button is re-enabled once the draw ends
                    // with auto-roll off.
                    m_OnceBtn.button.enabled = false;

                    // The reward icons are placed under the matching popup before the dice
                    // animation starts, so they are ready when ShowReward activates that popup.
                    this.InitReward(reward);
                    this.PlayDiceEffect();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                CancelVoluntarilyDraw();
                return false;
            }
        }

        //播放骰子特效
        void PlayDiceEffect()
        {
            if (m_SkipDiceAni)
            {
                m_lvNode.SetActive(false);
                PlayDiceAni();
            }
            else
            {
                if (m_NowDice > 0)
                {
                    this.m_lvNode.SetActive(false);
                    m_texiao_shaizi.SetActive(true);
                    gameObject.AddComponent<DelayCallBack>().SetAction(
                            this.PlayDiceAni, DiceEffect);
                }
            }
        }

        //播放骰子动画
        void PlayDiceAni()
        {
            m_texiao_shaizi.SetActive(false);
            m_gemicon.SetActive(true);
            var path = "UI/Icon/FlyingChess/Dice" + m_NowDice.ToString();
            m_gemicon.SetSprite(this.LoadSprite(path));
            gameObject.AddComponent<DelayCallBack>().SetAction(
                            this.DelayMove, ShowDiceCount);
        }

        //延迟移动
        void DelayMove()
        {
            m_gemicon.SetActive(false);
            this.m_lvNode.SetActive(true);
            m_MoveIndex = 0;//重置移动下标
            GridMove();
        }

        //自动骰子按钮
        void VoluntarilyDraw()
        {
            m_VoluntarilyDraw = !m_VoluntarilyDraw;
            m_autolight.SetActive(m_VoluntarilyDraw);
            if (!m_IsMove)//首次触发才调用首次触发方法，保证大奖出来的时候不会连续抽
            {
                if (m_VoluntarilyDraw)
                {
                    Draw();
                }
            }
        }

        //取消自动投骰子
        void CancelVoluntarilyDraw()
        {
            {
                if (m_VoluntarilyDraw)
                {
                    m_VoluntarilyDraw = false;
                    m_autolight.SetActive(m_VoluntarilyDraw);
                }
            }
        }

        //开始移动
        void GridMove()
        {
            AirplaneAni(false);
            // Read from the manager on every step, so it has to hold the path of the current draw
            // for as long as the move lasts.
            List<MELVILIX.DataMgr.FlyingChessGrid> grid = Global.gApp.gSystemMgr.gFlyingChessMgr.FlyingChessPassGrids;       //计算中经过的格子
            if (m_MoveIndex < grid.Count)//超出索引了就不再移动了
            {
                float time = m_MoveSpeed;
                if (m_SkipDiceAni)
                {
                    time = 0.1f;
                    m_MoveIndex = grid.Count - 1;
                }

                FlyingChessUI_Grid_Logic nowGrid = m_Grids.Find(item => item.FlyChessItemItem.lattice == grid[m_MoveIndex].Grid);
                // The chain continues only when a grid with that lattice is found.
                if (nowGrid != null)
                {
                    HideGridEffect();
                    // The tween uses world positions, because the piece and the grids have
                    // different parents.
                    m_chessman.rectTransform.DOMove(nowGrid.transform.position, time).OnComplete(() =>
                    {
                        ShowGridEffect(nowGrid);
                        m_MoveIndex++;//代替计时器
                        DelayMoveNextGrid();//延迟移动下个格子
                    });
                }
            }
            else//每一步走到头的话
            {
                OverMove();
            }
        }

        //移动到头之后刷新数据
        void OverMove()
        {
            RefreshRound();//刷新轮数相关的信息
            if (TryUpLv())//尝试初始化等级特效
            {
                var gridTween = m_gridAnimation.gameObject.GetComponent<DOTweenAnimation>();
                if (gridTween != null && gridTween.easeCurve != null)
                {
                    m_Curve = gridTween.easeCurve;
                    // From() runs the tween from local y 300 back to the current position, so the
                    // grid block drops into place along the stored curve.
                    m_gridAnimation.rectTransform.DOLocalMoveY(300f, 0.3f).From().SetEase(m_Curve);//播放格子弹起动画
                }
                // Simulating to time 0 resets the particle system, so Play starts it from the
                // beginning every time.
                m_texiao_shengji.gameObject.GetComponent<ParticleSystem>().Simulate(0.0f);
                m_texiao_shengji.gameObject.SetActive(true);
                m_texiao_shengji.gameObject.GetComponent<ParticleSystem>().Play();

                gameObject.AddComponent<DelayCallBack>().SetAction(
                        this.ShowRewardAndRefresh, 0.3f);//延迟奖励
            }
            else
            {
                ShowRewardAndRefresh();
            }
        }

        //显示奖励
        void ShowRewardAndRefresh()
        {
            m_texiao_shengji.gameObject.SetActive(false);
            //棋盘奖励结算
            ShowReward();
            AirplaneAni(true);
            //显示刷新轮数奖励进度条相关
            RefreshRound();
            if (!m_VoluntarilyDraw)
            {
                m_OnceBtn.button.enabled = true;
            }
        }

        //延迟移动一个格子的距离，避免速度太快看不到移动过程
        void DelayMoveNextGrid()
        {
            gameObject.AddComponent<DelayCallBack>().SetAction(
                            this.GridMove, 0.3f);
        }

        //显示格子特效
        void ShowGridEffect(FlyingChessUI_Grid_Logic nowGrid)
        {
            m_GridEffectNode.rectTransform.position = nowGrid.transform.position;
            if (nowGrid.FlyChessItemItem.start == 2)
            {
                m_GridEffect1.SetActive(true);
            }
            else if (nowGrid.FlyChessItemItem.type == 1)
            {
                m_GridEffect2.SetActive(true);
            }
        }

        //隐藏格子特效
        void HideGridEffect()
        {
            m_GridEffect1.SetActive(false);
            m_GridEffect2.SetActive(false);
            m_GridEffect3.SetActive(false);
        }

        //初始化格子
        void InitGrid()
        {
            int[] gridRewardArr = Global.gApp.gSystemMgr.gFlyingChessMgr.InvalidFlyChessCycleItem.GridReward;
            m_Grids = new List<FlyingChessUI_Grid_Logic>(gridRewardArr.Length);
            for (int i = 0; i < gridRewardArr.Length; i++)
            {
                var grid = m_grids.rectTransform.GetChild(i).gameObject.AddComponent<FlyingChessUI_Grid_Logic>();
                var flyChessItem = Global.gApp.gGameData.FlyChessItem.Get(gridRewardArr[i]);
                grid.Init(flyChessItem, GridClick);
                
                if (flyChessItem.type == 2)//对大奖特殊处理
                {
                    GameObject effect = null;
                    if (flyChessItem.start == 1)
                    {
                        effect = UiTools.GetEffect("PrefabsN/Effect/UI/FlyChess/UI_feixingqi_gaojijiangli_lv",
                        m_ResidentEffectNode.rectTransform, 36);
                    }
                    else
                    {
                        effect = UiTools.GetEffect("PrefabsN/Effect/UI/FlyChess/UI_feixingqi_gaojijiangli",
                            m_ResidentEffectNode.rectTransform, 36);

                    }
                       
                    effect.transform.position = grid.transform.position;
                }
                m_Grids.Add(grid);
            }
        }

        //其余格子的图标按钮回调
        void GridClick(FlyingChessUI_Grid_Logic grid)
        {
            if (m_DesIconNode == null)
            {
                m_DesIconNode = DYUIResCfg.GetItemIconNode(m_itemiconnode.rectTransform);
                m_DesIconNode.SetShowDetails(true);
            }
            var reward = Global.gApp.gSystemMgr.gFlyingChessMgr.GetGridReward(grid.FlyChessItemItem);
            this.m_DesIconNode.Init(reward.itemId, reward.num);  
            //格子显示tip，直接设置位置
            m_rewardDetail.rectTransform.position = grid.Item1Logo.position;
            UiTools.ShowTipNode(m_rewardDetail.gameObject, false);
        }

        //初始化经过的格子里的奖励
        void InitReward(List<DYItemDTO> reward)
        {
            Transform itemNodeParent = null;
            DYEvent_FlyChessItemItem item2 = Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowLatticeItemItem();
            if (item2 != null)
            {
                if (item2.type == 1)
                {
                    itemNodeParent = m_RoundRewitemBG.rectTransform;
                }
                else if (item2.type == 2)
                {
                    itemNodeParent = m_img_rewardBG.rectTransform;
                }
            }
            
            if (itemiconnode != null)
            {
                // The first draw creates the list and the nodes. Every later draw reuses the
                // existing nodes by index.
                if (this.m_RewardIconNode != null)
                {
                    this.RefreshItemIconNode(reward, itemNodeParent);
                }
                else 
                {
                    this.m_RewardIconNode = new List<ItemIconNode>();
                    this.InitItemIconNode(reward, itemNodeParent);
                }
            }
            
        }

        //初始化道具icon节点
        void InitItemIconNode(List<DYItemDTO> reward, Transform itemNodeParent)
        {
            for (int i = 0; i < reward.Count; i++)
            {
                ItemIconNode itemNode = DYUIResCfg.GetItemIconNode(itemNodeParent);
                itemNode.Init(reward[i].itemId, reward[i].num);
                itemNode.transform.SetAsLastSibling();
                this.m_RewardIconNode.Add(itemNode);
            }
        }

        //刷新道具icon节点
        void RefreshItemIconNode(List<DYItemDTO> reward, Transform itemNodeParent)
        {
            for (int i = 0; i < reward.Count; i++)
            {
                if (this.m_RewardIconNode.Count > i)//复用
                {
                    this.m_RewardIconNode[i].Init(reward[i].itemId, reward[i].num);
                    this.m_RewardIconNode[i].transform.SetParent(itemNodeParent);
                    this.m_RewardIconNode[i].transform.localPosition = Vector3.zero;
                    this.m_RewardIconNode[i].transform.localScale = Vector3.one;
                }
            }
        }

        //展示奖励
        void ShowReward()
        {
            AddTouchMask();

            DYEvent_FlyChessItemItem item = Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowLatticeItemItem();      //当前所站格子的表格
            
            GameObject rewardNode = null;
            float delay = 1f;
            if (item != null)
            {
                if (item.type == 1)
                {
                    rewardNode = m_commonRewards.gameObject;
                    delay = this.m_NormalReward;
                }
                else if (item.type == 2)
                {
                    rewardNode = m_winBig.gameObject;
                    delay = this.m_FinallyReward;
                }
            }

            if (rewardNode != null)
            {
                rewardNode.SetActive(true);
                // This delayed callback ends a draw: it clears m_IsMove and m_IsDraw, removes the
                // touch mask added above and hides the popup. If auto-roll is still on it starts
                // the next draw. Without a popup the same steps run at once.
                rewardNode.AddComponent<DelayCallBack>().SetAction(
                    () =>
                    {
                        {
                            m_IsMove = false;
                            RemoveTouchMask();
                            m_IsDraw = false;
                            rewardNode.SetActive(false);
                            if (m_VoluntarilyDraw)
                            {
                                Draw();
                            }
                            else
                            {
                                m_OnceBtn.button.enabled = true;
                            }
                        }
                    }, delay);
            }
            else
            {
                m_IsMove = false;
                RemoveTouchMask();
                m_IsDraw = false;
                if (m_VoluntarilyDraw)
                {
                    Draw();
                }
                else
                {
                    m_OnceBtn.button.enabled = true;
                }
            }
        }

        //初始化轮数奖励
        void InitRoundReward()
        {
            int num = 0;//大奖轮数初始化成0
            this.m_MaxLv = 0;
            int[] roundRewardArr = Global.gApp.gSystemMgr.gFlyingChessMgr.InvalidFlyChessCycleItem.RoundReward;
            m_StageNodes = new List<FlyingChessUI_stageNode>();
            for (int i = 0; i < roundRewardArr.Length; i++)
            {
                var flyChessRoundItem = Global.gApp.gGameData.FlyChessRound.Get(roundRewardArr[i]);
                if (flyChessRoundItem.reward.Length > 1) //过滤掉最后一个无用奖励
                {
                    if (num < flyChessRoundItem.round)
                    {
                        num = flyChessRoundItem.round;
                    }
                    var stageNode = m_stageNode.GetInstance();
                    this.m_MaxLv = System.Math.Max(this.m_MaxLv, flyChessRoundItem.tableLv);
                    stageNode.InitData(flyChessRoundItem);
                    stageNode.transform.SetAsLastSibling();
                    m_StageNodes.Add(stageNode);
                }
            }
            m_MaxRound = num;
        }

        //设置奖励内容的位置
        void SetRoundRewardPos()
        {
            int index = GetCanReceiveRoundRewardIndex();
            if (index == -1)
            {
                index = GetLastReceiveRoundRewardIndex();
            }
            SetRoundRewardPos(index);
        }

        //设置奖励内容的位置
        void SetRoundRewardPos(int index)
        {
            float value;
            if (index == -1)
            {
                value = 0;
            }
            else
            {
                if (index > m_StageNodes.Count / 2)
                {
                    index = m_StageNodes.Count / 2;
                }
                HorizontalLayoutGroup horizontalLayoutGroup = m_RewardContent.gameObject.GetComponent<HorizontalLayoutGroup>();
                value = -m_StageNodes[index].transform.localPosition.x + horizontalLayoutGroup.spacing;
            }
            var pos = m_RewardContent.rectTransform.localPosition;
            m_RewardContent.rectTransform.localPosition = new Vector3(value, pos.y, pos.z);
        }

        //寻找能领的轮数奖励
        int GetCanReceiveRoundRewardIndex()
        {
            int index = -1;

            for (int i = 0; i < m_StageNodes.Count; i++)
            {
                if (Global.gApp.gSystemMgr.gFlyingChessMgr.GetRoundSate(m_StageNodes[i].FlyChessRoundItem) == 1)
                {
                    index = i;
                    return index;
                }
            }

            return index;
        }
        //获得最后获得的索引
        int GetLastReceiveRoundRewardIndex()
        {
            int index = -1;

            for (int i = 0; i < m_StageNodes.Count; i++)
            {
                if (Global.gApp.gSystemMgr.gFlyingChessMgr.GetRoundSate(m_StageNodes[i].FlyChessRoundItem) == 2)
                {
                    index = i;
                }
            }

            return index;
        }

        //设置进度条宽度
        void SetProgressWidth()
        {
            float unlockObjWidth = m_stageNode.rectTransform.sizeDelta.x;
            HorizontalLayoutGroup horizontalLayoutGroup = m_RewardContent.gameObject.GetComponent<HorizontalLayoutGroup>();
            float space = horizontalLayoutGroup.spacing;                                    //节点之间间隔
            horizontalLayoutGroup.padding.left = Mathf.FloorToInt(unlockObjWidth / 2 + space);//设置一个左padding
            // Rebuilding at once makes sizeDelta reflect the new padding, so the width read next
            // is correct.
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_RewardContent.rectTransform);
            float padding = horizontalLayoutGroup.padding.right;                            //右边的padding
            var allWidth = m_RewardContent.rectTransform.sizeDelta.x-padding-unlockObjWidth/2;
            m_progress2.rectTransform.sizeDelta = new Vector2(allWidth, m_progress2.rectTransform.sizeDelta.y);
            m_progressBg.rectTransform.sizeDelta = new Vector2(allWidth, m_progressBg.rectTransform.sizeDelta.y);
        }

        //刷新轮数，以及相关奖励显示
        void RefreshRound()
        {
            m_Toggel.gameObject.SetActive(Global.gApp.gSystemMgr.gFlyingChessMgr.GetCount() >= Global.gApp.gSystemMgr.gFlyingChessMgr.InvalidFlyChessCycleItem.SkipAm);
            m_progress2.image.fillAmount = Global.gApp.gSystemMgr.gFlyingChessMgr.GetProgress();
            m_RundNum.SetText(Global.gApp.gSystemMgr.gFlyingChessMgr.GetRound());
            foreach (var item in this.m_StageNodes)
            {
                item.RefreshState();
            }
            if (Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowShopLv() >= m_MaxLv)
            {
                m_lvuptxt.SetActive(false);//到了最大等级就不显示了
            }
            else
            {
                DYEvent_FlyChessRoundItem item =
                    Global.gApp.gSystemMgr.gFlyingChessMgr.GetNextlvData(Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowShopLv()
                    + 1);
                if (item == null || item.TurnDifference == 0)
                {
                    m_lvuptxt.SetActive(true);//不需要升级
                    m_lvuptxt.SetText(Global.gApp.gSystemMgr.gFlyingChessMgr.GetRoundTips());
                }
                else
                {
                    m_lvuptxt.gameObject.SetActive(item.round - Global.gApp.gSystemMgr.gFlyingChessMgr.GetRound() <= item.TurnDifference);
                    m_lvuptxt.SetText(Global.gApp.gSystemMgr.gFlyingChessMgr.GetRoundTips());
                }
            }
            // The icon index is the current level capped at m_MaxLv, so a level above the
            // configured maximum still loads an existing sprite name.
            m_boardlevel.SetSprite(this.LoadSprite("UI/Icon/FlyingChess/fc_boardlevel" + System.Math.Min(this.m_MaxLv, Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowShopLv())));
            m_nowlv.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(2009), Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowShopLv()));

            SetLvTxtColor();
        }

        //尝试切换一次棋盘等级，并且切换格子形态
        bool TryUpLv()
        {
            if (m_NowLv != Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowShopLv())
            {
                m_NowLv = Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowShopLv();
                
                foreach (var item in m_Grids)
                {
                    item.RefreshIcon();
                }
                
                if (Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowShopLv() >= 3)
                {
                    if (m_Boardlevel != null)
                    {
                        GameObject.Destroy(m_Boardlevel.gameObject);
                    }
                    m_Boardlevel = UiTools.GetEffect("PrefabsN/Effect/UI/FlyChess/UI_board_" + Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowShopLv(), m_boardlevel.rectTransform, 36);
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The colour is chosen by level minus one, so level 3 uses "#E569FF". Levels above five
        /// leave the colour as it was.
        /// </summary>
        void SetLvTxtColor()
        {
            string[] color = new string[] { "#39ED27", "#54B7FF", "#E569FF", "#FF8A00", "#FF4868" };

            if (Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowShopLv() <= color.Length)
            {
                m_nowlv.SetTextColor(DYColorUtil.GetColor(color[Global.gApp.gSystemMgr.gFlyingChessMgr.GetNowShopLv() - 1]));
            }
        }

        //消耗道具文本刷新
        void RefreshCost(int itemId, double oriVal, double curValue)
        {
            RefreshCost();
        }

        //消耗道具文本刷新
        void RefreshCost()
        {
            var itemId = Global.gApp.gSystemMgr.gFlyingChessMgr.InvalidFlyChessCycleItem.Consumeitme[0];
            m_OnceCostTxt.SetText(Global.gApp.gGameItemFactory.GetItemCount(itemId).ToString());
        }

        /// 刷新活动红点显示
        void UpdateActiveQuestRed()
        {
            m_taskRed.SetActive(Global.gApp.gSystemMgr.gActivityQuestMgr.IsRed());
        }

        /// <summary>
        /// The same isReg flag both registers and unregisters the quest red-dot and item-change
        /// listeners, so they always come and go together.
        /// </summary>
        protected override void OnRegEvent(bool isReg)
        {
            base.OnRegEvent(isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ActivityQuest, new Callback(this.UpdateActiveQuestRed), isReg);
            Global.gApp.gMsgDispatcher.RegEvent<int, double, double>(MsgIds.ItemChanged, new Callback<int, double, double>(this.RefreshCost), isReg);
        }

        /// <summary>
        /// Rewrites the countdown text from the manager every frame.
        /// </summary>
        void Update()
        {
            m_timeNum.SetText(Global.gApp.gSystemMgr.gFlyingChessMgr.GetDt());
        }

        /// <summary>
        /// Read-only accessors to the serialized containers above.
        /// </summary>
        public RectTransform_Image_Container gemicon { get { return m_gemicon; } }
        public RectTransform_Container texiao_shaizi { get { return m_texiao_shaizi; } }
        public RectTransform_Container lvNode { get { return m_lvNode; } }
        public RectTransform_Text_Container lvuptxt { get { return m_lvuptxt; } }
        public RectTransform_Image_Container boardlevel { get { return m_boardlevel; } }
        public RectTransform_Text_Container nowlv { get { return m_nowlv; } }
        public RectTransform_Container texiao_shengji { get { return m_texiao_shengji; } }
        public RectTransform_Button_Image_Container OnceBtn { get { return m_OnceBtn; } }
        public RectTransform_Text_Container OnceCostTxt { get { return m_OnceCostTxt; } }
        public RectTransform_Toggle_Container Toggel { get { return m_Toggel; } }
        public RectTransform_Button_Image_Container btnAuto { get { return m_btnAuto; } }
        public RectTransform_Button_Image_Container autolight { get { return m_autolight; } }
        public RectTransform_Button_Image_Container btn_back { get { return m_btn_back; } }
        public RectTransform_Button_Image_Container btnTask { get { return m_btnTask; } }
        public RectTransform_Image_Container taskRed { get { return m_taskRed; } }
        public RectTransform_Text_Container RundNum { get { return m_RundNum; } }
        public RectTransform_Image_Container progressBg { get { return m_progressBg; } }
        public RectTransform_Image_Container progress2 { get { return m_progress2; } }
        public RectTransform_Image_Container rewardView { get { return m_rewardView; } }
        public RectTransform_Container RewardContent { get { return m_RewardContent; } }
        public RectTransform_FlyingChessUI_stageNode_Container stageNode { get { return m_stageNode; } }
        public RectTransform_Container Timebg { get { return m_Timebg; } }
        public RectTransform_Text_Container timeNum { get { return m_timeNum; } }
        public RectTransform_Container GridEffectNode { get { return m_GridEffectNode; } }
        public RectTransform_Container ResidentEffectNode { get { return m_ResidentEffectNode; } }
        public RectTransform_Container gridAnimation { get { return m_gridAnimation; } }
        public RectTransform_Container grids { get { return m_grids; } }
        public RectTransform_Container chessman { get { return m_chessman; } }
        public RectTransform_Container airplane { get { return m_airplane; } }
        public RectTransform_Image_Container palyicon { get { return m_palyicon; } }
        public RectTransform_Container rewardDetail { get { return m_rewardDetail; } }
        public RectTransform_Container itemiconnode { get { return m_itemiconnode; } }
        public RectTransform_Container caption { get { return m_caption; } }
        public RectTransform_Button_Image_Container captionIcon { get { return m_captionIcon; } }
        public RectTransform_Image_Container captionBubble { get { return m_captionBubble; } }
        public RectTransform_Button_Image_Container winBig { get { return m_winBig; } }
        public RectTransform_Image_Container img_rewardBG { get { return m_img_rewardBG; } }
        public RectTransform_Container Airplane { get { return m_Airplane; } }
        public RectTransform_Container commonRewards { get { return m_commonRewards; } }
        public RectTransform_Image_Container RoundRewitemBG { get { return m_RoundRewitemBG; } }
        

        /// <summary>
        /// Destroys every stage node that the pool has handed out and not cleared.
        /// </summary>
        protected override void OnReleaseList()
        {
            this.stageNode.ReleaseList();
        }

        /// <summary>
        /// Wraps a template stage node together with a pool of reusable copies. GetInstance takes a
        /// pooled copy, or clones the template, and places it like the template. The CacheInstance
        /// methods deactivate and queue copies for reuse, and ReleaseList destroys the copies that
        /// were handed out.
        /// </summary>
        [System.Serializable]
        public class RectTransform_FlyingChessUI_stageNode_Container
        {
            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public FlyingChessUI_stageNode stageNode
            {
                get { return m_stageNode; }
            }

            /// <summary>
            /// Tracks each instance returned by GetInstance since the last clear. It is not
            /// serialized, so it starts empty at runtime.
            /// </summary>
            [System.NonSerialized] public List<FlyingChessUI_stageNode> mCachedList =
                new List<FlyingChessUI_stageNode>();

            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] FlyingChessUI_stageNode m_stageNode;

            /// <summary>
            /// Created only when the first instance is cached, which is why GetInstance checks it
            /// for null.
            /// </summary>
            private Queue<FlyingChessUI_stageNode> mCachedInstances;

            /// <summary>
            /// Pooled entries that were destroyed in the meantime are skipped. A new copy gets
            /// InternalInit, then takes the template's parent and local transform. It is placed
            /// right after the template, or last when ignoreSibling is true, and is then activated
            /// and recorded.
            /// </summary>
            public FlyingChessUI_stageNode GetInstance(bool ignoreSibling = false)
            {
                FlyingChessUI_stageNode result = null;
                if (mCachedInstances != null)
                {
                    while ((result == null || result.Equals(null)) && mCachedInstances.Count > 0)
                        result = mCachedInstances.Dequeue();
                }

                if (result == null || result.Equals(null))
                {
                    result = GameObject.Instantiate(m_stageNode);
                    result.InternalInit();
                }

                var trans = m_stageNode.transform;
                var transform = result.transform;
                transform.SetParent(trans.parent);
                transform.localPosition = trans.localPosition;
                transform.localRotation = trans.localRotation;
                transform.localScale = trans.localScale;
                if (!ignoreSibling)
                    transform.SetSiblingIndex(trans.GetSiblingIndex() + 1);
                else
                    transform.SetAsLastSibling();
                result.gameObject.SetActive(true);

                mCachedList.Add(result);

                return result;
            }

            /// <summary>
            /// Returns false for null or destroyed instances, and for instances already queued, so
            /// the same copy cannot be queued twice. Otherwise it deactivates the copy, queues it
            /// and returns true.
            /// </summary>
            public bool CacheInstance(FlyingChessUI_stageNode instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                    mCachedInstances = new Queue<FlyingChessUI_stageNode>();

                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides the template object, queues every item in the given list and empties that
            /// list. mCachedList itself is left as it is.
            /// </summary>
            public void CacheInstanceList(List<FlyingChessUI_stageNode> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var item in instanceList)
                {
                    CacheInstance(item);
                }

                instanceList.Clear();
            }

            /// <summary>
            /// Does the same as the overload above, using the tracked list of handed-out instances.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var item in mCachedList)
                {
                    CacheInstance(item);
                }

                mCachedList.Clear();
            }

            /// <summary>
            /// Destroys the tracked copies instead of queuing them, skipping null entries and
            /// calling InternalRelease first. The reuse queue is not touched.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var item in this.mCachedList)
                {
                    if (item != null)
                    {
                        item.InternalRelease();
                        GameObject.Destroy(item.gameObject);
                    }
                }

                mCachedList.Clear();
            }
        }
    }

}
