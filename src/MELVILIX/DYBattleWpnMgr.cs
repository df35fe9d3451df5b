/*
 * Holds the single weapon of one hero. The constructor picks the transform that weapons mount on.
 * InitWeapon loads the weapon config, instantiates its prefab under that transform and initialises
 * its DYHeroWeapon component, and most other methods simply forward to that component.
 * SetWpnEnalble switches firing only when the state actually changes, and GetAtkRange combines a
 * buff multiplier with the pass's range cap. Apart from SetWpnEnalble and the destroy path,
 * callers must run InitWeapon first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{/// <summary>
 /// 管理一个主角的武器
 /// </summary>
    public class DYBattleWpnMgr : IDYUpdate
    {
        private HeroPlayer m_HeroPlayer;
        private DYHeroWeapon m_CurWeapon;
        private Transform m_WeaponNodeTsf;

        public DYWeaponCfgItem CurWeaponItem { get; private set; }
        public bool HasWeapon { get; private set; }

        private float m_TimeScale = 1;
        private float m_CDTime = -1;

        /// <summary>
        /// Uses the player's WeaponNode when it is set. Otherwise it looks up the child path named
        /// by the hero's weaponBone with Transform.Find.
        /// </summary>
        public DYBattleWpnMgr(HeroPlayer soldierPlayer)
        {
            m_HeroPlayer = soldierPlayer;
            m_WeaponNodeTsf = soldierPlayer.WeaponNode;
            if (m_WeaponNodeTsf == null)
            {
                m_WeaponNodeTsf = soldierPlayer.transform.Find(soldierPlayer.HeroItem.weaponBone);
            }
        }

        /// <summary>
        /// Any weapon already held is destroyed first, so calling this again swaps weapons. The
        /// config is stored in CurWeaponItem before the prefab is created.
        /// </summary>
        public void InitWeapon(int wpnId, int lv)
        {
            if (m_CurWeapon != null)
            {
                m_CurWeapon.Destroy();
                m_CurWeapon = null;
            }

            DYWeaponCfgItem wpnItem = Global.gApp.gGameData.WeaponData.Get(wpnId);
            CurWeaponItem = wpnItem;
            var wpnGo = Global.gApp.gResMgr.InstantiateObj(wpnItem.resPath);
            // Because worldPositionStays is false, the prefab keeps its local pose relative to the
            // weapon bone.
            wpnGo.transform.SetParent(m_WeaponNodeTsf, false);
            m_CurWeapon = wpnGo.GetComponent<DYHeroWeapon>();
            m_CurWeapon.Init(wpnItem, lv, m_HeroPlayer);
        }

        public void AddBulletClip(int clipCount)
        {
            m_CurWeapon.AddBulletClip(clipCount);
        }

        public int GetBulletCurves()
        {
            return m_CurWeapon.GetBulletCurves();
        }

        public int GetMaxClipCount()
        {
            return m_CurWeapon.GetMaxClipCount();
        }

        public double GetWpnAtk()
        {
            return m_CurWeapon.GetReCalcAtkVal();
        }

        public void SetTimeScale(float timeScale)
        {
            m_CurWeapon.SetTimeScale(timeScale);
        }

        public void DUpdate(float dt)
        {
            m_CurWeapon.DUpdate(dt);
        }

        /// <summary>
        /// The only member that tolerates a missing weapon. Asking for the state the weapon is
        /// already in does nothing, so repeated calls do not restart fire or stop it twice.
        /// </summary>
        public void SetWpnEnalble(bool enable)
        {
            if (m_CurWeapon == null)
            {
                return;
            }
            if (enable && !m_CurWeapon.AreFire)
            {
                m_CurWeapon.StartFire();
            }
            else if (!enable && m_CurWeapon.AreFire)
            {
                m_CurWeapon.EndFire();
            }
        }

        public float GetAtkRange()
        {
            // Example: an AtkRange buff of 0.5 with fireRange 4 gives 6. If the pass minimum is 5,
            // the method returns 5.
            float atkRange = (1 + m_HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.AtkRange)) * CurWeaponItem.fireRange;
            //大范围攻击的其他类型关卡|不能大于pass最小距离
            atkRange = Mathf.Min(Global.gApp.CurBattleScene.PassInfo.GetAtkRangeMin(), atkRange);
            return atkRange;
        }

        public bool Firing()
        {
            return m_CurWeapon.AreFire;
        }

        public DYBulletCfgItem GetMainBullet()
        {
            return m_CurWeapon.GetMainBulletItem();
        }

        public HashSet<int> GetCoreCiTiaoGroupHashSet()
        {
            return m_CurWeapon.GetCoreCiTiaoGroupHashSet();
        }

        /// <summary>
        /// The weapon's own Destroy runs first, and then its GameObject is destroyed and the
        /// reference cleared.
        /// </summary>
        private void DestroyWpn()
        {
            if (m_CurWeapon != null)
            {
                m_CurWeapon.Destroy();
                UnityEngine.Object.Destroy(m_CurWeapon.gameObject);
                m_CurWeapon = null;
            }
        }

        public void WpnMgrDestroy()
        {
            DestroyWpn();
        }
    }

}
