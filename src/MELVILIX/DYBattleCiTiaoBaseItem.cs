/*
 * Base for battle entries. Once initialised, an entry grants the hero the item's listed buffs,
 * lets subclasses add trigger buffs, and subscribes to hero and pet buff add and remove messages
 * through the global dispatcher. Parameter arrays are fetched from DYDataReplaceUtils on first use
 * and cached per instance, so subclasses read them through the getters. Subclasses hook in by
 * overriding the protected virtual handlers, DUpdate for per-frame logic, and
 * Record/RestoreCitiaoData to save and reload their own state. Destroy has to be called to
 * unregister the message handlers.
 */
using System.Collections.Generic;

namespace MELVILIX
{
    public abstract class DYBattleCiTiaoBaseItem : IDYUpdate
    {
        public DYCitiaoItem CiTiaoItem { get; private set; }
        public DYCiTiaoBaseGroup CiTiaoBaseGroup { get; private set; }
        public DYCiTiaoItemData CiTiaoData { get; private set; }
        /// <summary>
        /// Buffs this entry added to the hero through AddHeroBuffById. An entry leaves the list
        /// when a RemoveHeroBuff message names it. Destroy does not take these buffs off the hero.
        /// </summary>
        protected List<DYBaseBuff> HeroBaseBuffs = new List<DYBaseBuff>();
        /// <summary>
        /// Lazily filled caches for the three parameter arrays; null means not fetched yet.
        /// </summary>
        private double[] CitiaoParam = null;
        private double[] CitiaoTriggerParam = null;
        private double[] CitiaoParam2 = null;
        /// <summary>
        /// Order matters: CiTiaoItem must be set before AddCommonBuff reads citiaoBuff. Subclasses
        /// call base first so their later GetCitiaoParam reads see the item.
        /// </summary>
        public virtual void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup,DYCiTiaoItemData ciTiaoItemData)
        {
            CiTiaoData = ciTiaoItemData;
            CiTiaoBaseGroup = ciTiaoBaseGroup;
            // Null when reached from SpecialInit, which keeps the CiTiaoItem it already set.
            if (CiTiaoData != null)
            {
                CiTiaoItem = ciTiaoItemData.CitiaoItem;
            }
            AddCommonBuff();
            AddTriggerBuff();
            AddListener();
        }

        protected double[] GetCitiaoParam()
        {
            if (CitiaoParam == null)
            {
                CitiaoParam = DYDataReplaceUtils.GetBattleCitiaoParam(CiTiaoItem);
            }
            return CitiaoParam;
        }

        protected double GetCitiaoParamByIndex(int index)
        {
            double[] citiaoParam = GetCitiaoParam();
            // A non-negative index past the end yields 0 instead of throwing; for example, index 3
            // on a 2-element array returns 0.
            if (index < citiaoParam.Length)
            {
                return citiaoParam[index];
            }
            return 0;
        }

        protected double[] GetCitiaoTriggerParam()
        {
            if (CitiaoTriggerParam == null)
            {
                CitiaoTriggerParam = DYDataReplaceUtils.GetBattleCitiaoTriggerParam(CiTiaoItem);
            }
            return CitiaoTriggerParam;
        }

        protected double GetCitiaoTriggerParamByIndex(int index)
        {
            double[] citiaoParam = GetCitiaoTriggerParam();
            if (index < citiaoParam.Length)
            {
                return citiaoParam[index];
            }
            return 0;
        }

        protected double[] GetCitiaoParam2()
        {
            if (CitiaoParam2 == null)
            {
                CitiaoParam2 = DYDataReplaceUtils.GetBattleCitiaoParam2(CiTiaoItem);
            }
            return CitiaoParam2;
        }

        /// <summary>
        /// False whenever there is no group, as after SpecialInit.
        /// </summary>
        public bool ShowOnPauseUI()
        {
            if (CiTiaoBaseGroup != null && CiTiaoBaseGroup.GetItem().citiaoShow > 0)
            {
                return true;
            }
            return false;
        }
        public virtual void RecordCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            passCitiaoDTOItem.CitiaoId = CiTiaoItem.id;
        }

        public virtual void RestoreCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            
        }

        /// <summary>
        /// Entry point without a group or item data: it sets the item directly, then runs the
        /// normal Init with nulls so buffs and listeners are still added.
        /// </summary>
        public virtual void SpecialInit(DYCitiaoItem dYCitiaoItem)
        {
            CiTiaoItem = dYCitiaoItem;
            Init(null, null);
        }
        public virtual void DUpdate(float dt)
        {

        }
        protected virtual void AddCommonBuff()
        {
            for (int i = 0; i < CiTiaoItem.citiaoBuff.Length; i++)
            {
                int buffId = CiTiaoItem.citiaoBuff[i];
                AddHeroBuffById(buffId);
            }
        }

        /// <summary>
        /// 其他Pet自定义BUFF
        /// </summary>
        /// <param name="pet"></param>
        public virtual void AddPetBuff(DYBasePet pet)
        {

        }

        protected void AddHeroBuffById(int buffId)
        {
            DYBaseBuff dYBaseBuff = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.AddBuff(buffId);
            if (dYBaseBuff != null)
            {
                HeroBaseBuffs.Add(dYBaseBuff);
            }
        }

        protected virtual void AddTriggerBuff() { }

        protected virtual void AddListener()
        {
            // Unregisters first, so that calling this again re-registers the handlers rather than
            // adding a second copy of each.
            RemoveListener();
            Global.gApp.gMsgDispatcher.AddListener<DYBaseBuff>(MsgIds.AddHeroBuff, AddHeroBuff);
            Global.gApp.gMsgDispatcher.AddListener<DYBaseBuff>(MsgIds.RemoveHeroBuff, RemoveHeroBuff);
            Global.gApp.gMsgDispatcher.AddListener<DYBasePet, DYPetBaseBuff>(MsgIds.AddPetBuff, AddPetBuff);
            Global.gApp.gMsgDispatcher.AddListener<DYBasePet, DYPetBaseBuff>(MsgIds.RemovePetBuff, RemovePetBuff);
        }

        /// <summary>
        /// Keeps HeroBaseBuffs in step with the hero; overrides call base before their own checks.
        /// </summary>
        protected virtual void RemoveHeroBuff(DYBaseBuff dYBaseBuff)
        {
            HeroBaseBuffs.Remove(dYBaseBuff);
        }
        protected virtual void AddHeroBuff(DYBaseBuff dYBaseBuff) { }

        protected virtual void AddPetBuff(DYBasePet pet, DYPetBaseBuff buff) { }

        protected virtual void RemovePetBuff(DYBasePet pet, DYPetBaseBuff buff) { }
        protected virtual void RemoveListener()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<DYBaseBuff>(MsgIds.AddHeroBuff, AddHeroBuff);
            Global.gApp.gMsgDispatcher.RemoveListener<DYBaseBuff>(MsgIds.RemoveHeroBuff, RemoveHeroBuff);
            Global.gApp.gMsgDispatcher.RemoveListener<DYBasePet, DYPetBaseBuff>(MsgIds.AddPetBuff, AddPetBuff);
            Global.gApp.gMsgDispatcher.RemoveListener<DYBasePet, DYPetBaseBuff>(MsgIds.RemovePetBuff, RemovePetBuff);
        }

        /// <summary>
        /// Only unregisters the handlers; buffs granted to the hero stay on it.
        /// </summary>
        public virtual void Destroy()
        {
            RemoveListener();
        }
    }
}
