/*
 * Keeps the owned-hero list and the chosen fight hero in m_GameData, saving and broadcasting
 * HeroDataChange whenever either changes. Within this class, heroes are added through AddHero by
 * four routes: the first lookup of the default hero 1001; CheckNewHero, run at init and after each
 * passed main stage, for config heroes whose getCondition passes the filter factory; a completed
 * purchase matched by payId; and the item factory granting an item whose first param names a hero.
 * The static CalcAttr adds the fight hero's hp and each owned, listed hero's getAtk bonus to an
 * AttrAddition. Other methods answer UI questions about new, event-locked and diamond-priced
 * heroes.
 */
namespace MELVILIX.DataMgr
{

    public class DYHeroMgr : DYBaseDataMgr<DYHeroDTO>, IItemFactoryStrategy
    {
        /// <summary>
        /// Fallback fight hero when none is stored, and the only hero that GetHeroInfoById creates
        /// on lookup instead of returning null.
        /// </summary>
        private const int DefaultHeroId = 1001;

        // 特权商店英雄钻石值，本地显示用
        public int BiweeklyTokenHeroDiamond;

        public override void LoadLocalData()
        {
            this.LoadFileImp("hero");

            DYGeneralConfigItem generalConfigItem =
                Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.BIWEEKLY_TOKEN_HERO_DIAMOND);
            // Read once at load; it only changes when LoadLocalData runs again.
            BiweeklyTokenHeroDiamond = Global.gApp.IntParse(generalConfigItem.content);
        }

        public override void InitDataImp()
        {
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, this.OnPassedMainPass);
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, this.OnPassedMainPass);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PassedMainPass);
            // Running the check at init grants any hero whose condition already holds at startup,
            // not only after the next stage pass.
            this.CheckNewHero();
        }

        public int GetCurFightHero()
        {
            // A HeroId of 0 or below means no hero has been chosen.
            if (this.m_GameData.HeroId <= 0)
            {
                return DefaultHeroId;
            }

            return this.m_GameData.HeroId;
        }

        /// <summary>
        /// An unowned id returns false; IsOwnedHero(1001) is always true because the lookup creates
        /// the default hero.
        /// </summary>
        public bool IsFightHero(int id)
        {
            if (!this.IsOwnedHero(id))
            {
                return false;
            }

            return this.GetCurFightHero() == id;
        }

        /// <summary>
        /// Ignores the current id and unowned ids. It saves before broadcasting both HeroDataChange
        /// and HeroInBattleChange.
        /// </summary>
        public void SetFightHeroByID(int newHeroId)
        {
            if (m_GameData.HeroId == newHeroId)
            {
                return;
            }
            if (this.GetHeroInfoById(newHeroId) == null)
            {
                return;
            }

            this.m_GameData.HeroId = newHeroId;
            this.SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroDataChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroInBattleChange);
        }

        /// <summary>
        /// Linear search over ExistsHero. A missing default hero is added, saved and broadcast
        /// here, so this getter, and every caller such as IsOwnedHero, IsNewHero, CalcAttr and
        /// CheckNewHero, can write data.
        /// </summary>
        public DYHeroInfo GetHeroInfoById(int heroId)
        {
            for (int i = 0; i < this.m_GameData.ExistsHero.Count; i++)
            {
                if (heroId == this.m_GameData.ExistsHero[i].HeroId)
                {
                    return this.m_GameData.ExistsHero[i];
                }
            }

            if (heroId == DefaultHeroId)
            {
                // 默认存储
                return this.AddHero(heroId);
            }

            return null;
        }

        public bool IsOwnedHero(int heroId)
        {
            return this.GetHeroInfoById(heroId) != null;
        }

        /// <summary>
        /// NewHero 1 marks a hero not yet seen; AddHero sets it for every hero except the default.
        /// </summary>
        public bool IsExistNewHero()
        {
            for (int i = 0; i < this.m_GameData.ExistsHero.Count; i++)
            {
                if (this.m_GameData.ExistsHero[i].NewHero == 1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clears the flag only when the hero is in config, owned and still flagged, so it saves
        /// and broadcasts only on a real change.
        /// </summary>
        public void UpdateHeroNewStateById(int heroId)
        {
            DYHeroItem heroItem = Global.gApp.gGameData.HeroDataN.Get(heroId);
            if (heroItem == null)
            {
                return;
            }

            DYHeroInfo dyHeroInfo = this.GetHeroInfoById(heroItem.id);
            if (dyHeroInfo == null)
            {
                return;
            }

            if (dyHeroInfo.NewHero == 0)
            {
                return;
            }

            dyHeroInfo.NewHero = 0;
            this.SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroDataChange);
        }

        public bool IsNewHero(int heroId)
        {
            bool isNewHero = false;
            DYHeroInfo dyHeroInfo = this.GetHeroInfoById(heroId);
            if (dyHeroInfo != null)
            {
                isNewHero = dyHeroInfo.NewHero == 1;
            }
            return isNewHero;
        }

        // 获取当前欲穿上的英雄action的随机组ID
        public int GetFightHeroCiTiaoGroup()
        {
            // -1 signals that the fight hero has no config row.
            var curFightHeroId = this.GetCurFightHero();
            var ddHeroItem = Global.gApp.gGameData.HeroDataN.Get(curFightHeroId);
            if (ddHeroItem == null)
            {
                return -1;// 不存在特殊的
            }
            return ddHeroItem.fightCiTiaoGroup;
        }

        /// <summary>
        /// 计算英雄属性加成
        /// </summary>
        public static void CalcAttr(AttrAddition attrAddition)
        {
            // Only the fight hero adds hp, while attack comes from every owned hero with inList 1,
            // so switching heroes changes hp but not the attack total.
            var heroMgr = Global.gApp.gSystemMgr.gHeroMgr;
            var heroId = heroMgr.GetCurFightHero();
            var dyHeroItem = Global.gApp.gGameData.HeroDataN.Get(heroId);
            if (dyHeroItem == null)
            {
                return;
            }

            // 单个英雄加成
            attrAddition.PlusAttr(AttrType.Hp, dyHeroItem.hp);

            // 全部激活的英雄计算
            for (int i = 0; i < Global.gApp.gGameData.HeroDataN.items.Length; i++)
            {
                dyHeroItem = Global.gApp.gGameData.HeroDataN.items[i];
                if (heroMgr.GetHeroInfoById(dyHeroItem.id) == null)
                {
                    continue;
                }

                // 开放状态才处理
                if (dyHeroItem.inList != 1)
                {
                    continue;
                }

                // getAtk is read as [mode, value]: mode 0 adds value to AttackBase and any other
                // mode adds it to AttackBaseRatio. For example, {0, 50} adds 50 to AttackBase.
                // Arrays shorter than 2 are skipped.
                if (dyHeroItem.getAtk.Length < 2)
                {
                    continue;
                }

                if (dyHeroItem.getAtk[0] == 0)
                {
                    attrAddition.PlusAttr(AttrType.AttackBase, dyHeroItem.getAtk[1]);
                }
                else
                {
                    attrAddition.PlusAttr(AttrType.AttackBaseRatio, dyHeroItem.getAtk[1]);
                }
            }
        }

        private void OnPassedMainPass()
        {
            this.CheckNewHero();
        }

        /// <summary>
        /// Heroes with neither a price nor a payId return false with isEventOver false.
        /// UNLOCK_HERODRAW heroes count as over when the draw system is not IsLockAndNoOver;
        /// ASSIGN_EVENT heroes count as over when the activity named by getCondition[1] is closed.
        /// Both checks run, and the second match overwrites isEventOver.
        /// </summary>
        public bool IsEventUnlock(DYHeroItem heroItem, out bool isEventOver)
        {
            isEventOver = false;
            var isEventHero = false;
            if (heroItem.price <= 0 && heroItem.payId <= 0)
            {
                return isEventHero;
            }

            // 丰富代码分支，方便之后扩展
            if (heroItem.getCondition[0] == DYFilterTypeConstVal.UNLOCK_HERODRAW)
            {
                isEventHero = true;
                isEventOver = !Global.gApp.gSystemMgr.gHeroDrawMgr.IsLockAndNoOver();
            }

            // 特定活动解锁
            if (heroItem.getCondition[0] == DYFilterTypeConstVal.ASSIGN_EVENT)
            {
                isEventHero = true;
                int eventType = (int)heroItem.getCondition[1];
                isEventOver = Global.gApp.gSystemMgr.gActivityMgr.CheckCloseById(eventType);
            }

            return isEventHero;
        }

        /// <summary>
        /// 添加一个角色
        /// </summary>
        public DYHeroInfo AddHero(int heroId)
        {
            // Appends without checking ownership, so callers look up GetHeroInfoById first; each
            // call saves and broadcasts on its own.
            DYHeroInfo nHero = new DYHeroInfo();
            nHero.HeroId = heroId;
            nHero.NewHero = heroId == DefaultHeroId ? 0 : 1;
            this.m_GameData.ExistsHero.Add(nHero);
            this.SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroDataChange);
            return nHero;
        }

        /// <summary>
        /// 检查是否有新英雄
        /// </summary>
        private void CheckNewHero()
        {
            // Skips owned heroes, then heroes whose filter fails, then heroes not in the list;
            // each grant saves and broadcasts separately.
            for (int i = 0; i < Global.gApp.gGameData.HeroDataN.items.Length; i++)
            {
                DYHeroItem item = Global.gApp.gGameData.HeroDataN.items[i];
                if (this.GetHeroInfoById(item.id) != null)
                {
                    continue;
                }

                if (!Global.gApp.gFilterFactory.Filter(item.getCondition))
                {
                    continue;
                }

                if (item.inList != 1)// 开放状态才处理
                {
                    continue;
                }

                this.AddHero(item.id);
            }
        }

        /// <summary>
        /// Only starts the SDK purchase for heroes with a positive payId; the hero is granted
        /// later, when OnBuyProductSucess is called with that payId.
        /// </summary>
        public void PurchaseHero(DYHeroItem heroItem)
        {
            if (heroItem.payId <= 0)
            {
                return;
            }

            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(heroItem.payId);
        }

        /// <summary>
        /// Static entry point that routes the payId to the manager instance held by Global.
        /// </summary>
        public static void OnBuyProductSucess(int payID)
        {
            Global.gApp.gSystemMgr.gHeroMgr.PurchasedSucceedImp(payID);
        }

        /// <summary>
        /// Grants the first config hero with a positive payId equal to payID; an unmatched payId
        /// does nothing.
        /// </summary>
        private void PurchasedSucceedImp(int payID)
        {
            DYHeroItem heroItem = null;
            for (int i = 0; i < Global.gApp.gGameData.HeroDataN.items.Length; i++)
            {
                heroItem = Global.gApp.gGameData.HeroDataN.items[i];
                if (heroItem.payId <= 0)
                {
                    continue;
                }

                if (heroItem.payId != payID)
                {
                    continue;
                }

                this.PurchaseSuccess(heroItem);
                return;
            }
        }

        private void PurchaseSuccess(DYHeroItem heroItem)
        {
            // An already owned hero returns here, so BuyHeroProductSucessOver is not broadcast
            // either.
            if (this.GetHeroInfoById(heroItem.id) != null)
            {
                return;
            }

            this.AddHero(heroItem.id);

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.BuyHeroProductSucessOver, heroItem.id);
        }

        /// <summary>
        /// For DIAMONDBUY heroes, getCondition[1] is converted with IDFloatToInt to give the cost;
        /// other heroes report cost 0.
        /// </summary>
        public bool IsDiamondBuy(DYHeroItem heroItem, out int cost)
        {
            cost = 0;
            bool ret = (heroItem.getCondition[0] == DYFilterTypeConstVal.DIAMONDBUY);
            if (ret)
            {
                cost = EZMath.IDFloatToInt(heroItem.getCondition[1]);
            }

            return ret;
        }

        #region IItemFactoryStrategy

        /// <summary>
        /// Heroes are not counted as stackable items: the count is always 0 and reducing is never
        /// allowed.
        /// </summary>
        public double GetItemCount(int itemId)
        {
            return 0;
        }

        /// <summary>
        /// The item's param[0] is taken as a hero id. Returns false when the item is unknown, has
        /// no params or the hero is already owned; otherwise adds the hero.
        /// </summary>
        public bool AddItem(DYItemDTO itemDTO)
        {
            DYItemItem itemData = Global.gApp.gGameData.ItemDataN.Get(itemDTO.itemId);
            if (itemData == null)
            {
                return false;
            }

            if (itemData.param.Length == 0)
            {
                return false;
            }

            if (this.GetHeroInfoById(EZMath.IDFloatToInt(itemData.param[0])) != null)
            {
                return false;
            }

            this.AddHero(EZMath.IDFloatToInt(itemData.param[0]));
            return true;
        }

        public bool ReduceItem(DYItemDTO itemDTO)
        {
            return false;
        }

        public bool CanReduceItem(DYItemDTO itemDTO)
        {
            return false;
        }

        #endregion
    }
}
