/*
 * Makes sure each unlocked system's popup is shown only once, keeping the ids of shown entries in
 * persisted local data. Outside battle, CheckMainMenuUIShow picks the first unlocked config entry
 * with no stored id, records and saves it, then opens UnlockSystemUI for it. IsShow reports that
 * pick once.
 */
namespace MELVILIX.DataMgr
{
    public class DYUnlockSystemShowMgr : DYBaseDataMgr<DYUnlockSystemShowDTO>
    {

        /// <summary>
        /// Set when an item is picked and cleared by the first IsShow call.
        /// </summary>
        private bool m_IsShow;
        private DYUnlockSystemShowItem m_CurUnlockSystemShowItem;

        public override void LoadLocalData()
        {
            LoadFileImp("unlockSysShow");
        }

        public override void InitDataImp()
        {
        }

        public bool CheckMainMenuUIShow()
        {
            if (Global.gApp.CurBattleScene == null && FindCanShowItem())
            {
                // Standard pages are closed before the popup opens.
                Global.gApp.gUiMgr.ClossAllUI(DYUIShowType.StandardPage);
                if(m_CurUnlockSystemShowItem)
                {
                    (Global.gApp.gUiMgr.OpenUI(DYUICfg.UnlockSystemUI) as UnlockSystemUI).Init(m_CurUnlockSystemShowItem);
                    return true;
                }
            }
            return false;
        }

        private bool FindCanShowItem()
        {
            foreach (DYUnlockSystemShowItem item in Global.gApp.gGameData.UnlockSystemShow.items)
            {
                if(DYUnlockSystemUtils.IsUnlockSystem(item.unlock, false))
                {
                    string itemIndex = item.id.ToString();
                    // The id is stored before the UI opens, so an entry is never offered again
                    // even if the popup is dismissed. Only one entry is picked per call.
                    if (!m_GameData.UnlockSystemShowData.ContainsKey(itemIndex))
                    {
                        m_CurUnlockSystemShowItem = item;
                        m_GameData.UnlockSystemShowData.Add(itemIndex, item.id);
                        SaveLocalData();
                        m_IsShow = true;
                        return true;
                    }
                }
            }
            return false;
        }

        public void ResetCurUnlockSystemShowItem()
        {
            m_CurUnlockSystemShowItem = null;
        }

        public bool IsShow()
        {
            bool v_ret = m_IsShow;
            m_IsShow = false;
            return v_ret;
        }


        //判断是否弹框过
        public bool HasMainMenuUIShow(int unlockSystemShowId)
        {
            // Id 0 counts as already shown.
            if(unlockSystemShowId == 0)
            {
                return true;
            }
            return m_GameData.UnlockSystemShowData.ContainsKey(unlockSystemShowId.ToString());
        }


    }
}
