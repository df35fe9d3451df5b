/*
 * Holds the saved account record loaded from the "account" file. SetAccountInfo writes the login
 * type and uid together and saves once, and GetLoginType reads the loaded value back.
 */
namespace MELVILIX.DataMgr
{

    /// <summary>
    /// 账号管理类
    /// </summary>
    public class DYAccountMgr : DYBaseDataMgr<DYAccountDTO>
    {
        public override void LoadLocalData()
        {
            LoadFileImp("account");
        }
        public override void InitDataImp()
        {

        }

        public int GetLoginType()
        {
            return m_GameData.LoginType;
        }

        void SetLoginType(int loginType)
        {
            m_GameData.LoginType = loginType;
        }

        /// <summary>
        /// 设置玩家账号信息
        /// </summary>
        /// <param name="loginType"></param>
        /// <param name="uid"></param>
        public void SetAccountInfo(int loginType, string uid)
        {
            // SetLoginType alone does not save; the single SaveLocalData below stores both fields.
            SetLoginType(loginType);
            SetDataUID(uid);
            SaveLocalData();
        }
    }

}
