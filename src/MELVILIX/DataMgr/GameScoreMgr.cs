namespace MELVILIX.DataMgr
{
    /// <summary>
    /// Lobby rating pop-up. GameScoreCfg (general config GAMESCORE) lists main-pass indices in
    /// rising order; the pop-up is offered once as each is reached. GameScoreData is the index of
    /// the next entry to offer, and rating the game ends the offers.
    /// </summary>
    public class GameScoreMgr : DYBaseDataMgr<GameScoreDTO>
    {
        public override void LoadLocalData()
        {
            LoadFileImp(GameConstVal.GameScore);
        }

        public override void InitDataImp()
        {
        }

        /// <summary>
        /// True when the pop-up should open now; the entry that triggered it is used up.
        /// </summary>
        public bool CheckPopupPanel()
        {
            string[] cfg = Global.gApp.gGameData.GameScoreCfg;
            if (cfg == null || m_GameData.GameScoreData >= cfg.Length)
            {
                return false;
            }

            int passIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
            int need;
            if (!int.TryParse(cfg[m_GameData.GameScoreData], out need) || passIndex < need)
            {
                return false;
            }

            // Entries already passed together are used up by one pop-up.
            while (m_GameData.GameScoreData < cfg.Length && int.TryParse(cfg[m_GameData.GameScoreData], out need) && passIndex >= need)
            {
                m_GameData.GameScoreData++;
            }
            SaveLocalData();
            return true;
        }

        /// <summary>
        /// The player chose to rate: no further pop-ups.
        /// </summary>
        public void PageScore()
        {
            m_GameData.GameScoreData = int.MaxValue;
            SaveLocalData();
        }
    }
}
