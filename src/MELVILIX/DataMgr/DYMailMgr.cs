/*
 * Keeps the player's mailbox in two saved dictionaries: active mail in m_GameData.Mails, and
 * claimed or expired mail in m_GameData.MailsReceived. InitDataImp first moves timed-out mail into
 * MailsReceived and clears reward flags there, then posts the user id to the mail server.
 * OnGetMailListHttp filters each server mail by version, platform target and nation, and stores
 * new ones with a local end time. It then posts the ids it handled back to the server. Claiming a
 * reward moves the mail into MailsReceived before items are granted, so the guard in OnGetReward
 * refuses a second claim. Local mail can also be built from a reward dictionary, which triggers a
 * red-tip refresh broadcast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace MELVILIX.DataMgr
{
    /// <summary>
    /// DY邮件管理类
    /// </summary>
    public class DYMailMgr : DYBaseDataMgr<DYMailDTO>
    {
        public DYMailMgr() : base() { }

        //----------------------------------------------------------------
        public override void LoadLocalData()
        {
            LoadFileImp("mailn");
        }

        /// <summary>
        /// Expired mail is gathered into a separate list first, because SetMailReceived removes
        /// entries from Mails, and changing a Dictionary while enumerating it throws
        /// InvalidOperationException.
        /// </summary>
        public override void InitDataImp()
        {
            // 清理过期邮件
            List<DYMailDTOItem> deletmails = new List<DYMailDTOItem>();
            foreach (KeyValuePair<string, DYMailDTOItem> keyValue in m_GameData.Mails)
            {
                // 清理过期无效邮件
                if (keyValue.Value.TimeOut())
                {
                    // 加到已删邮件
                    deletmails.Add(keyValue.Value);
                }
            }

            // Each expired mail is moved to MailsReceived with its reward flag cleared, then
            // marked invalid, and the data is saved once per mail.
            foreach (DYMailDTOItem mail in deletmails)
            {
                // 将 有奖励的邮件成功领取到MailsReceived
                SetMailReceived(mail);
                // 设置过期邮件为message 无效
                mail.SetInValid();
                SaveLocalData();
            }

            // Every mail already in MailsReceived has its reward flag reset, including those moved
            // in by the loop above.
            foreach (KeyValuePair<string, DYMailDTOItem> keyValue in m_GameData.MailsReceived)
            {
                keyValue.Value.SetRewardFalse();
            }

            // The server request is made after the local cleanup. Its reply is handled by
            // OnGetMailListHttp.
            TrySendGetMail();
        }

        /// <summary>
        /// The red tip depends only on whether any active mail remains, not on read state or
        /// attached rewards.
        /// </summary>
        public override bool HasRedTips() 
        {
            if(m_GameData.Mails.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 邮件id是否过期
        /// </summary>
        /// <param name="mailId"></param>
        /// <returns>true: 邮件id还在邮件Mails里面，没被删除；false: 邮件id标记已过期，已放在MailsReceived里面</returns>
        public bool IsValid(string mailId)
        {
            return m_GameData.Mails.ContainsKey(mailId);
        }
        
        /// <summary>
        /// 获取全部邮件
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, DYMailDTOItem> GetAllMails()
        {
            // Returns the stored dictionary itself, so any change a caller makes alters the state
            // that SaveLocalData writes.
            return m_GameData.Mails;
        }

        public Dictionary<string, DYMailDTOItem> GetAllInvalidMails()
        {
            return m_GameData.MailsReceived;
        }

        public void TrySendGetMail()
        {
            Global.gApp.gGlobal.LoadPost(GetPostMailUrl(), GetPostMailListData(), OnGetMailListHttp,5);
        }

        public string GetPostMailListData()
        {
            MailPostData data = new MailPostData();
            // The request body carries only the user id, serialized to JSON by LitJson.
            data.userId = m_GameData.UID;

            return JsonMapper.ToJson(data);
        }

        /// <summary>
        /// 设置邮件已读
        /// </summary>
        /// <param name="mailDTOItem"></param>
        public void SetMailRead(DYMailDTOItem mailDTOItem)
        {
            // Saves only when SetReadTrue returns true, so repeated reads of the same mail cause
            // no extra write.
            if(mailDTOItem.SetReadTrue())
            {
                SaveLocalData();
            }
        }

        /// <summary>
        /// 移除已领取的邮件
        /// </summary>
        public void OnDelNoRewardMails()
        {
            // haveValidMail becomes true if at least one received mail has not timed out. With an
            // empty MailsReceived it stays false.
            bool haveValidMail = false;
            if (m_GameData.MailsReceived.Count > 0)
            {
                foreach (var item in m_GameData.MailsReceived)
                {
                    // 有未过期的邮件
                    haveValidMail = haveValidMail || !item.Value.TimeOut();
                    // Every received mail has its reward flag cleared and is marked invalid,
                    // whether or not it has timed out.
                    item.Value.SetRewardFalse();
                    item.Value.SetInValid();
                }
            }
            // When no received mail is still in time, tip 1256 is broadcast and the method returns
            // before SaveLocalData. The flag changes made above are then held only in memory.
            if (!haveValidMail)
            {
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 1256);
                return;
            }
            SaveLocalData();
        }

        /// <summary>
        /// 获取邮件全部奖励
        /// </summary>
        public List<DYItemDTO> OnGetAllReward()
        {
            // 将 List<DictionaryValue> 从 Dictionary<> 中转换出来
            List<DYMailDTOItem> mailItemList = new List<DYMailDTOItem>();
            // Values are copied into a list first, because OnGetReward calls SetMailReceived,
            // which removes entries from Mails while the loop runs.
            foreach (KeyValuePair<string, DYMailDTOItem> pair in m_GameData.Mails)
            {
                mailItemList.Add(pair.Value);
            }

            // With no active mail the method returns null rather than an empty list. If mails
            // exist but none give items, the result is an empty list.
            if (mailItemList.Count > 0) 
            {
                List<DYItemDTO> pullList = new List<DYItemDTO>();
                foreach (DYMailDTOItem item in mailItemList)
                {
                    // OnGetReward returns null when the mail was already received or is no longer
                    // active, and such mails add nothing to the result.
                    List<DYItemDTO> list = OnGetReward(item);
                    if(list != null) 
                    {
                        pullList.AddRange(list);
                    }
                }
                // One more save after the batch; each OnGetReward call has already saved.
                SaveLocalData();
                return pullList;
            }

            // 没有奖励时返回null
            return null;
        }

        /// <summary>
        /// 领取邮件奖励，会同时把邮件移到已领取列表里
        /// </summary>
        /// <param name="mailItem"></param>
        public List<DYItemDTO> OnGetReward(DYMailDTOItem mailItem)
        {
            // Stays null, and is returned as null, when the guard below fails.
            List<DYItemDTO> rewardlist = null;
            string key = mailItem.mailUid.ToString();
            // A mail is claimable only if it is still active and its key is not yet in
            // MailsReceived. This is the check that blocks double claims.
            if (!m_GameData.MailsReceived.ContainsKey(key) && m_GameData.Mails.ContainsKey(key))
            {
                // 发放物品
                SetMailReceived(mailItem);
                SaveLocalData();
                
                int count = mailItem.attachReward.Count;
                rewardlist = new List<DYItemDTO>(count);
                for (int i = 0; i < count; i++)
                {
                    // Rewards whose id has no entry in ItemDataN are skipped silently. For
                    // example, three attachments with one unknown id give two AddItem calls.
                    int id = mailItem.attachReward[i].GetRewardId();
                    // 检查这个物品是否有效
                    if (Global.gApp.gGameData.ItemDataN.Get(id) != null)
                    {
                        DYItemDTO item = DYItemDTO.GetItemDto(id, mailItem.attachReward[i].rewardNum, 56);
                        Global.gApp.gGameItemFactory.AddItem(item, rewardlist);
                    }
                }
                return rewardlist;
            }
            return rewardlist;
        }

        public void SetMailReceived(DYMailDTOItem mailItem) 
        {
            // The key is the mail uid as a string, and it must match the key format used when the
            // mail was added to Mails.
            string key = mailItem.mailUid.ToString();
            mailItem.SetRewardFalse();
            // Indexer assignment replaces any mail already stored under the same key.
            // Dictionary.Remove on a missing key just returns false.
            m_GameData.MailsReceived[key] = mailItem;
            m_GameData.Mails.Remove(key);
            SaveLocalData();
        }

        /// <summary>
        /// A failed request (result false) is ignored. The code argument is not read here.
        /// </summary>
        private void OnGetMailListHttp(string txt, bool result, long code)
        {
            if (result)
            {
                try
                {
                    // Any exception from parsing or processing is caught below. Mails added before
                    // the exception stay in memory, but the save at the end is skipped.
                    PostMailRespond outData = JsonMapper.ToObject<PostMailRespond>(txt);

                    // check data null
                    if(outData == null || outData.code != 0 || outData.data == null || outData.data.mails == null || outData.data.mails.Count <= 0)
                    {
                        return;
                    }

                    // 遍历服务器邮件列表
                    List<int> invalidMail = new List<int>();
                    // For each mail that is stored, endTime is set to the current milliseconds
                    // plus expireTs seconds times 1000. For example, expireTs 86400 gives an end
                    // time one day (86,400,000 ms) from now.
                    foreach (DYMailDTOItem item in outData.data.mails)
                    {
                        // 版本兼容
                        if(!MatchVersionMail(item))
                        {
                            // Mails that fail the version check are skipped without being reported
                            // back to the server.
                            continue;
                        }

                        if (!MatchPlatformMail(item))
                        {
                            // Mails that fail the platform check are likewise not added to
                            // invalidMail.
                            continue;
                        }

                        // 地区匹配 并且 不存在这个邮件 或者 过期
                        if (MatchNationMail(item) && m_GameData.CanAddMail(item))
                        {
                            // 读取到邮件设置本地过期时间
                            item.endTime = DateTimeUtil.GetMills(DateTime.Now) + 1d * item.expireTs * 1000d;
                            
                            // 存储新邮件
                            m_GameData.AddMail(item);
                        }

                        // 把处理过的邮件id列表发还给服务器
                        invalidMail.Add(item.mailUid);
                    }

                    // 把邮件id发送给服务器
                    if(invalidMail.Count > 0)
                    {
                        // The list holds every mail that passed the version and platform checks,
                        // including those not stored because of nation mismatch or a CanAddMail
                        // refusal.
                        TrySendMailInvalid(invalidMail);
                    }

                    SaveLocalData();
                }
                catch (Exception ex)
                {
                    // The log includes the raw response text, to help inspect bad payloads.
                    Debug.LogError(" mai text failed " + ex.Message + "  txt " + txt);
                }
            }
        }

        // 运营邮件条件：平台匹配
        private bool MatchPlatformMail(DYMailDTOItem mailDTOItem)
        {
            // Passes when there are no conditions, no target key, or an empty target. Otherwise
            // GetRoleId() must equal the target exactly, with case counted.
            Dictionary<string, string> conditions = mailDTOItem.conditions;
            if (conditions != null) 
            {
                string target = string.Empty;
                if(conditions.TryGetValue(GameConstVal.Target, out target))
                {
                    if (!string.IsNullOrEmpty(target)) 
                    {
                        // 匹配对应
                        if(GetRoleId().Equals(target))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        
        // 运营邮件条件：版本匹配
        private bool MatchVersionMail(DYMailDTOItem mailDTOItem)
        {
            // The condition value is used as a key into the misc store, and the mail passes only
            // if that stored int is above 0. DYMiscMgr.LoadLocalData stores 1 under the current
            // resource version, so a mail naming that version matches. An unknown key reads as 0
            // and the mail is rejected.
            Dictionary<string, string> conditions = mailDTOItem.conditions;
            if (conditions != null) 
            {
                string judgeVer = string.Empty;
                if(conditions.TryGetValue(GameConstVal.MailVersionKey, out judgeVer))
                {
                    if (!string.IsNullOrEmpty(judgeVer)) 
                    {
                        // 匹配对应
                        if (Global.gApp.gSystemMgr.gMiscMgr.GetIntVal(judgeVer) > 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }


        // 运营邮件条件：地区匹配
        private bool MatchNationMail(DYMailDTOItem mailDTOItem)
        {
            // The comparison ignores case, so a mail condition "US" matches a stored "us". If a
            // mail names a nation but no nation is stored locally, the mail is rejected.
            Dictionary<string, string> conditions = mailDTOItem.conditions;
            if (conditions != null)
            {
                string nation = string.Empty;
                if (conditions.TryGetValue(GameConstVal.Nation, out nation))
                {
                    if (!string.IsNullOrEmpty(nation))
                    {
                        string curr = Global.gApp.gSystemMgr.gMiscMgr.GetVal(GameConstVal.Nation);
                        if (!string.IsNullOrEmpty(curr)) 
                        {
                            // 不区分大小写
                            if (curr.ToLower().Equals(nation.ToLower()))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            // 无地区信息条件
            return true;
        }

        /// <summary>
        /// 获取投递邮箱服务器地址
        /// </summary>
        /// <returns></returns>
        public string GetPostMailUrl()
        {
            // The debug flag switches between the QA and release endpoints. The same rule applies
            // to the invalid-mail URL below.
            if(!MainApp.MainUtils.IsDebugOpen())
            {
                // release
                return DYServerUrl.MailUrlRelease;
            }
            else
            {
                // qa
                return DYServerUrl.MailUrlQA;
            }
        }
        // 发送void邮件
        public void TrySendMailInvalid(List<int> invalidMail)
        {
            // Logs the count before posting. Nothing is sent for an empty list.
            Debug.Log("invalidMail.Count " + invalidMail.Count);
            if (invalidMail.Count > 0) 
            {
                Global.gApp.gGlobal.LoadPost(GetPostInvalidMailUrl(), GetPostInvalidMailListData(invalidMail), OnGetInvalidMailRespond,5);
            }
        }

        public string GetPostInvalidMailUrl()
        {
            if(!MainApp.MainUtils.IsDebugOpen())
            {
                // release
                return DYServerUrl.MailUrlInvalidRelease;
            }
            else
            {
                // qa
                return DYServerUrl.MailUrlInvalidQA;
            }
        }
        
        public string GetPostInvalidMailListData(List<int> invalidMail)
        {
            MailInvalidPostData data = new MailInvalidPostData();
            // The body pairs the user id with the list of mail uids to report.
            data.userId = m_GameData.UID;
            data.mailUids = invalidMail;
            
            return JsonMapper.ToJson(data);
        }
        
        // 添加本地邮件
        public void AddMailByLocal(Dictionary<int, double> items, int titleId, int contentId)
        {
            // Each dictionary entry becomes one attachment: the key as rewardId text and the value
            // as rewardNum. The title id is stored as text, and mailUid is not set here.
            DYMailDTOItem mailDTOItem = new DYMailDTOItem();
            foreach (KeyValuePair<int, double> curr in items)
            {
                DYMailRewardItem rewardItem = new DYMailRewardItem();
                rewardItem.rewardId = curr.Key.ToString();
                rewardItem.rewardNum = curr.Value;
                mailDTOItem.attachReward.Add(rewardItem);
            }
            mailDTOItem.expireTs = -1;
            mailDTOItem.title = titleId.ToString();
            mailDTOItem.content = contentId.ToString();
            mailDTOItem.sender = string.Empty;
            // 添加新邮件
            m_GameData.AddMailByLocal(mailDTOItem);

            // 存档
            SaveLocalData();
            
            // 发出添加邮件通知
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MailRedTipesFresh);
        }

        /// <summary>
        /// Same as the overload above, except that the content is stored verbatim instead of as an
        /// id string.
        /// </summary>
        public void AddMailByLocal(Dictionary<int, double> items, int titleId, string content)
        {
            DYMailDTOItem mailDTOItem = new DYMailDTOItem();
            foreach (KeyValuePair<int, double> curr in items)
            {
                DYMailRewardItem rewardItem = new DYMailRewardItem();
                rewardItem.rewardId = curr.Key.ToString();
                rewardItem.rewardNum = curr.Value;
                mailDTOItem.attachReward.Add(rewardItem);
            }
            mailDTOItem.expireTs = -1;
            mailDTOItem.title = titleId.ToString();
            mailDTOItem.content = content;
            mailDTOItem.sender = string.Empty;
            // 添加新邮件
            m_GameData.AddMailByLocal(mailDTOItem);

            // 存档
            SaveLocalData();
            
            // 发出添加邮件通知
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MailRedTipesFresh);
        }

        /// <summary>
        /// The reply to the invalid-mail report is not inspected.
        /// </summary>
        private void OnGetInvalidMailRespond(string txt, bool result, long code)
        {
        }
    }
}
