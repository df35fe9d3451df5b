/*
 * Keeps one health-bar widget per monster, keyed by an int guid, and drives every bar from
 * dispatcher messages that the constructor subscribes to. An add message instantiates a bar under
 * the battle UI's HP node, hp-change and visibility messages update it, a hit message schedules it
 * to hide, and a remove message destroys it. Messages for a guid with no bar are ignored. Destroy
 * unsubscribes the same handlers and destroys every remaining bar.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class BattleAttrUiMgr
    {
        private Transform m_ParentNode;

        /// <summary>
        /// Live bars by monster guid; an entry exists from the add message until the remove message
        /// or Destroy.
        /// </summary>
        private Dictionary<int,BaseAttrUi> m_AttrUi;

        private BattleUI m_BattleUI;
        public BattleAttrUiMgr(Transform parentNode,BattleUI battleUI)
        {
            m_BattleUI = battleUI;
            m_ParentNode = parentNode;
            m_AttrUi = new Dictionary<int, BaseAttrUi>();
            // Subscribing here makes the manager react to messages as soon as it is constructed;
            // the handlers read m_AttrUi, so the dictionary must be created first.
            RegisterListeners();
        }

        /// <summary>
        /// Handler for the hp-change message; progress is passed through unchanged, and AddHPUI
        /// uses 1 for a full bar.
        /// </summary>
        private void SetHpProgress(int guid,float progress)
        {
            if (m_AttrUi.TryGetValue(guid, out var attrBase))
            {
	            attrBase.SetHpPercent(progress);
            }
        }

        private void RemoveHPUI(int guid)
        {
            if (m_AttrUi.TryGetValue(guid, out var attrBase))
            {
				attrBase.Destroy();
                // The widget is destroyed before its entry is dropped; a later hp message for this
                // guid finds nothing and is ignored.
                m_AttrUi.Remove(guid);
            }
        }

        private void AddHPUI(int guid,bool defaultActive,string hpPath,Transform follow)
        {
            // A repeated add for a guid that already has a bar does not create a second one; it
            // only reapplies the active flag and keeps the current hp.
            m_AttrUi.TryGetValue(guid, out var attrBase);

            if (attrBase != null)
            {
                attrBase.SetActive(defaultActive);
                return;
            }

            // The prefab at hpPath must carry a BaseAttrUi component, or GetComponent returns null
            // and the next call fails.
            attrBase = Global.gApp.gResMgr.InstantiateObj(hpPath, m_BattleUI.GetHPNode()).GetComponent<BaseAttrUi>();
            attrBase.SetDefaultActive(defaultActive);
            attrBase.Init(guid,follow);
            attrBase.SetActive(defaultActive);
            m_AttrUi.Add(guid,attrBase);
            // New bars start full: progress 1 is applied after Init and after the entry is added,
            // so SetHpProgress can find it.
            SetHpProgress(guid,1);
        }

        private void OnHudVisible(DYAIMonster aiMonster,bool visible)
        {
            if (m_AttrUi.TryGetValue(aiMonster.GetGuid(), out var attrBase))
            {
                attrBase.SetActive(visible);
            }
        }
        
        /// <summary>
        /// Any hit on a tracked monster calls DelayUnactive(300), which restarts the hide delay on
        /// every hit; bullet and damage don't change the outcome.
        /// </summary>
        private void HitEnermyUnactiveHP(DYAIMonster aiMonster, DYAtkBullet bullet, double damage)
        {
            m_AttrUi.TryGetValue(aiMonster.GetGuid(), out var attrBase);
            if (attrBase != null)
            {
                attrBase.DelayUnactive(300);
                return;
			}
        }

        private void RegisterListeners()
        {
            Global.gApp.gMsgDispatcher.AddListener<int,float>(MsgIds.MonsterHpChanged,new Callback<int,float>(SetHpProgress));
            Global.gApp.gMsgDispatcher.AddListener<int,bool,string,Transform>(MsgIds.AddNormalHP,new Callback<int,bool,string,Transform>(AddHPUI));
            Global.gApp.gMsgDispatcher.AddListener<int>(MsgIds.MonsterRemoveHp,new Callback<int>(RemoveHPUI));
            Global.gApp.gMsgDispatcher.AddListener<DYAIMonster, DYAtkBullet, double>(MsgIds.MonsterOnHitDamage,
                new Callback<DYAIMonster, DYAtkBullet, double>(HitEnermyUnactiveHP));
	        Global.gApp.gMsgDispatcher.AddListener<DYAIMonster,bool>(MsgIds.MonsterHpVisible,new Callback<DYAIMonster, bool>(OnHudVisible));
        }

        private void UnRegisterListeners()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<int,float>(MsgIds.MonsterHpChanged,new Callback<int,float>(SetHpProgress));
            Global.gApp.gMsgDispatcher.RemoveListener<int,bool,string,Transform>(MsgIds.AddNormalHP,new Callback<int,bool,string,Transform>(AddHPUI));
            Global.gApp.gMsgDispatcher.RemoveListener<int>(MsgIds.MonsterRemoveHp,new Callback<int>(RemoveHPUI));
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster, DYAtkBullet, double>(MsgIds.MonsterOnHitDamage,
                new Callback<DYAIMonster, DYAtkBullet, double>(HitEnermyUnactiveHP));
	        Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster,bool>(MsgIds.MonsterHpVisible,new Callback<DYAIMonster, bool>(OnHudVisible));
        }

        public void Destroy()
        {
            // Unsubscribing first stops messages from reaching the dictionary while the bars are
            // being destroyed and cleared.
            UnRegisterListeners();
            foreach (var item in m_AttrUi)
            {
                item.Value.Destroy();    
            }
            m_AttrUi.Clear();
        }
    }
}
