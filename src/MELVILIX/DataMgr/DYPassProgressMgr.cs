/*
 * Holds in-battle progress records keyed by pass id, plus the id of the battle being recorded,
 * where -1 means none. SetCurPassId and GetData change memory only and rely on a later save.
 */
using MELVILIX.DataMgr;
using JetBrains.Annotations;
using UnityEngine;
namespace MELVILIX.DataMgr {
    public class DYPassProgressMgr : DYBaseDataMgr<DYPassProgressDTO> {
        public override void LoadLocalData() {
            this.LoadFileImp("passrecord");

        }

        public override void InitDataImp() {
            
        }

        public void SetCurPassId(int passId) {
            m_GameData.CurBattleId = passId;

        }

        public void ClearPassData(int passId) {
            // Clears progress for every pass and the recorded battle id at once. Nothing is saved
            // when both are already clear.
            if (m_GameData.PassInfo.Count > 0 || m_GameData.CurBattleId != -1) {
                m_GameData.PassInfo.Clear();
                // -1 is the value meaning no battle is recorded.
                m_GameData.CurBattleId = -1;
                SaveLocalData();
            }
        }

        public int GetRecordBattleId() {
            return m_GameData.CurBattleId;
        }

        [CanBeNull]
        public DYPassProgressDTOItem GetDataCanNull(int passId) {
            DYPassProgressDTOItem v = null;
            // Keys are the decimal string of the pass id, and a missing key yields null.
            m_GameData.PassInfo.TryGetValue(passId.ToString(), out v);
            return v;
        }

        public DYPassProgressDTOItem GetData(int passId) {
            DYPassProgressDTOItem v = null;
            if (!m_GameData.PassInfo.TryGetValue(passId.ToString(), out v)) {
                // A missing entry is created and stored, so callers can always write to the
                // result. It is not saved here.
                v = new DYPassProgressDTOItem();
                m_GameData.PassInfo.Add(passId.ToString(), v);
            }
            return v;
        }
    }
}
