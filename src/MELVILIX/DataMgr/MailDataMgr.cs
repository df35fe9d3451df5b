/*
 * Plain data classes for mail traffic: a fetch request, an invalidation request carrying mail
 * uids, and a response whose data holds the mail list. gameId defaults to MainUtils.GameId, and
 * secondId defaults to "mail" in both request classes.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class MailPostData
    {
        public int gameId = MainApp.MainUtils.GameId;
        public string userId = "";
        public string secondId = "mail";
    }
    
    //邮件失效
    public class MailInvalidPostData
    {
        public int gameId = MainApp.MainUtils.GameId;
        public string userId = "";
        public string secondId = "mail";
        public List<int> mailUids;
    }

    //请求邮件返回
    public class PostMailRespond
    {
        public int code;
        public string msg = string.Empty;
        public string payload = string.Empty;
        public PostMailRespondData data;
    }

    public class PostMailRespondData
    {
        public int gameId = MainApp.MainUtils.GameId;
        public string secondId = string.Empty;
        public string userId = string.Empty;
        public List<DYMailDTOItem> mails;
    }
}
