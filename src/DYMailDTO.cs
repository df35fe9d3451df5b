/*
 * Mail items carry attached rewards, localized title and content, read and reward tags, and an end
 * time in milliseconds. DYMailDTO keeps mails in Mails, keyed by the uid's decimal string. AddMail
 * refuses any uid already present there or in MailsReceived. When a mail is accepted, each
 * attached reward amount is replaced once by the result of DYDropMgr.DropGoldCount. Mails made
 * locally take uids counting up from 101 and get an end time 30 days ahead.
 */
using System.Collections.Generic;
using System;
using MELVILIX;

public class DYMailRewardItem
{
    public string rewardId = "";
    public double rewardNum;

    /// <summary>
    /// A rewardId that TryIntParse rejects falls back to the GOLD id.
    /// </summary>
    public int GetRewardId()
    {
        int result = 0;
        if (!MELVILIX.Global.gApp.TryIntParse(rewardId, out result))
        {
            result = DYSpecialItemIdConstVal.GOLD;
        }
        return result;
    }
}
public class DYMailDTOItem
{
    public List<DYMailRewardItem> attachReward = new List<DYMailRewardItem>();
    public Dictionary<string, string> conditions = new Dictionary<string, string>();
    public string content = "";
    public int expireTs = -1;
    public int mailUid = -1;
    public string sender = "";
    public string title = "";
    public double endTime = -1;
    public int readTag = 0;
    public int rewardTag = 0;

    /// <summary>
    /// A numeric title is a tips index, and zero or a negative value is replaced by index 1228. Any
    /// other title goes through GetExternTxt with the title suffix, so the conditions map can
    /// override it per language.
    /// </summary>
    public string GetTitle()
    {
        int tipIndex = 0;
        if (!MELVILIX.Global.gApp.TryIntParse(title, out tipIndex))
        {
            return GetExternTxt("_dqxt", title);
        }
        else
        {
            if (tipIndex <= 0)
            {
                tipIndex = 1228;
            }
            return MELVILIX.Global.gApp.gGameData.GetTipsInCurLanguage(tipIndex);
        }
    }

    /// <summary>
    /// Follows the same scheme as GetTitle, using the content suffix and fallback index 1229.
    /// </summary>
    public string GetContent()
    {
        int tipIndex = 0;
        if (!MELVILIX.Global.gApp.TryIntParse(content, out tipIndex))
        {
            return GetExternTxt("_dqxc", content);
        }
        else
        {
            if (tipIndex <= 0)
            {
                tipIndex = 1229;
            }
            return MELVILIX.Global.gApp.gGameData.GetTipsInCurLanguage(tipIndex);
        }
    }

    /// <summary>
    /// Tries the current language code joined to the suffix, then "en" joined to it. If neither key
    /// exists in conditions, it returns the original text.
    /// </summary>
    public string GetExternTxt(string externTxt, string oriContent)
    {
        string curLang = MELVILIX.Global.gApp.gGameData.GetCurLanguage() + externTxt;
        string defaultLang = "en" + externTxt;
        if (conditions.ContainsKey(curLang))
        {
            return conditions[curLang];
        }
        else if (conditions.ContainsKey(defaultLang))
        {
            return conditions[defaultLang];
        }
        else
        {
            return oriContent;
        }
    }

    /// <summary>
    /// Only the first call, while rewardTag is 0, sets the tag and an end time one day from now;
    /// later calls leave endTime as it is. The mail is marked read either way.
    /// </summary>
    public void SetRewardFalse()
    {
        if (this.rewardTag == 0)
        {
            rewardTag = 1;
            endTime = DateTimeUtil.GetMills(System.DateTime.Now) + DateTimeUtil.Day_Mills;
        }
        SetReadTrue();
    }

    /// <summary>
    /// Returns true only on the change from unread to read, which tells a first read apart from a
    /// repeat.
    /// </summary>
    public bool SetReadTrue()
    {
        if (this.readTag == 0)
        {
            readTag = 1;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares endTime with the current time in milliseconds; the -1 written by SetInValid counts
    /// as timed out.
    /// </summary>
    public bool TimeOut()
    {
        return this.endTime <= DateTimeUtil.GetMills(System.DateTime.Now);
    }

    /// <summary>
    /// A mail whose reward is unclaimed stays valid whatever its endTime. Once rewardTag is
    /// positive, it is valid only until endTime.
    /// </summary>
    public bool IsValid()
    {
        if(rewardTag <= 0)
        {
            return true;
        }

        return this.endTime > DateTimeUtil.GetMills(System.DateTime.Now);
    }

    public void SetInValid()
    {
        endTime = -1;
    }
}

public class DYMailDTO: DYBaseDTO
{
    public Dictionary<string, DYMailDTOItem> Mails = new Dictionary<string, DYMailDTOItem>();
    public Dictionary<string, DYMailDTOItem> MailsReceived = new Dictionary<string, DYMailDTOItem>();
    public int MailMaxId = 100;

    public int GetLocalMailId()
    {
        this.MailMaxId += 1;
        return this.MailMaxId;
    }

    /// <summary>
    /// Overwrites any uid the item already had. If AddMail refuses it, the item is not stored and
    /// nothing is reported.
    /// </summary>
    public void AddMailByLocal(DYMailDTOItem newMailItems)
    {
        newMailItems.mailUid = this.GetLocalMailId();
        newMailItems.endTime = DateTimeUtil.GetMills(System.DateTime.Now) + 30 * DateTimeUtil.Day_Mills;
        this.AddMail(newMailItems);
    }

    public bool SetReadTrue(DYMailDTOItem mailDTOItem)
    {
        return mailDTOItem.SetReadTrue();
    }

    public bool CanAddMail(DYMailDTOItem newMailItems)
    {
        if (this.Mails.ContainsKey(newMailItems.mailUid.ToString()) || this.MailsReceived.ContainsKey(newMailItems.mailUid.ToString()))
        {
            return false;
        }
        return true;
    }

    public bool AddMail(DYMailDTOItem newMailItems)
    {
        if(CanAddMail(newMailItems))
        {
            this.Mails[newMailItems.mailUid.ToString()] = newMailItems;
            foreach (var item in newMailItems.attachReward)
            {
                // 计算一下增益的内容
                item.rewardNum = MELVILIX.DataMgr.DYDropMgr.DropGoldCount(item.GetRewardId(), item.rewardNum);
            }
            return true;
        }
        return false;
   }
}
