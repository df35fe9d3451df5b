/*
 * Property providers for ThinkingAnalytics. Each class implements IDynamicSuperProperties and
 * returns a new dictionary of properties whenever GetDynamicSuperProperties is called. Most
 * classes hold no state and report System.DateTime.Now under their own key. ChargeInfo,
 * PassVersion and LoginDay return the values passed to their constructor. WeaponInfo returns its
 * constructor values plus the main pass id it reads during construction.
 */
using ThinkingAnalytics;
using UnityEngine;
using System.Collections.Generic;

namespace MELVILIX.SDK
{
public class Installtime : IDynamicSuperProperties
{
    /// <summary>
    /// A new dictionary is built on every call, so a caller may keep or change the result without
    /// affecting later calls.
    /// </summary>
    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        // DateTime.Now is local time and is read on every call, so each call returns a new
        // timestamp.
        enterPropertys.Add("installtime", System.DateTime.Now);
        return enterPropertys;
    }
}
public class Firstpaylevel : IDynamicSuperProperties
{
    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        // Same pattern: this key is reported with the current local time at each call.
        enterPropertys.Add("firstpaylevel", System.DateTime.Now);
        return enterPropertys;
    }
}
public class Firstpaystage : IDynamicSuperProperties
{
    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        enterPropertys.Add("firstpaystage", System.DateTime.Now);
        return enterPropertys;
    }
}
public class Firstiap : IDynamicSuperProperties
{
    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        enterPropertys.Add("firstiap", System.DateTime.Now);
        return enterPropertys;
    }
}
public class Paiduser : IDynamicSuperProperties
{
    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        enterPropertys.Add("paiduser", System.DateTime.Now);
        return enterPropertys;
    }
}

public class Lastopen : IDynamicSuperProperties
{
    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        enterPropertys.Add("lastopen", System.DateTime.Now);
        return enterPropertys;
    }
}
public class ChargeInfo : IDynamicSuperProperties
{
    /// <summary>
    /// Captured once, so every call reports the same price for the life of this instance.
    /// </summary>
    private double m_Price;

    public ChargeInfo(double price)
    {
        m_Price = price;
    }

    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        // Reported as a double; for example, new ChargeInfo(4.99) reports price 4.99 on every
        // call.
        enterPropertys.Add("price", m_Price);
        return enterPropertys;
    }
}

public class WeaponInfo : IDynamicSuperProperties
{
    private int m_WpnId = -1;
    private int m_WpnRank = -1;
    private int m_WpnLv = -1;
    private int m_PassId = -1;
    public WeaponInfo(int wpnId, int rank, int lv)
    {
        m_WpnId = wpnId;
        m_WpnRank = rank;
        m_WpnLv = lv;
        // The main pass id is read once here, so a later pass change does not affect this
        // instance.
        m_PassId = Global.gApp.gSystemMgr.gPassMgr.GetMainPassId();
    }

    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        // These keys must stay exactly as spelled, because they are the reported property names.
        enterPropertys.Add("user_curret_weapon", m_WpnId);
        enterPropertys.Add("user_current_rank", m_WpnRank);
        enterPropertys.Add("user_current_lv", m_WpnLv);
        enterPropertys.Add("user_PassId", m_PassId);
        return enterPropertys;
    }
}

public class PassVersion : IDynamicSuperProperties
{
    /// <summary>
    /// The constructor always replaces this default, so a null passVersion is reported as null.
    /// </summary>
    private string version = "nullV";
    public PassVersion(string passVersion)
    {
        version = passVersion;
    }

    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        enterPropertys.Add("user_pass_version", version);
        return enterPropertys;
    }
}



public class LoginDay : IDynamicSuperProperties
{
    private int login_day;
    /// <summary>
    /// The given day count is fixed for the life of the instance.
    /// </summary>
    public LoginDay(int dayNum)
    {
        login_day = dayNum;
    }

    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        enterPropertys.Add("login_day", login_day);
        return enterPropertys;
    }
}
public class Lastpay : IDynamicSuperProperties
{
    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        // Like the timestamp providers above, this returns the current local time on each call.
        enterPropertys.Add("lastpay", System.DateTime.Now);
        return enterPropertys;
    }
}
/// <summary>
/// Gem, Sub and Substate also report the current local time under their key rather than a stored
/// value.
/// </summary>
public class Gem : IDynamicSuperProperties
{
    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        enterPropertys.Add("gem", System.DateTime.Now);
        return enterPropertys;
    }
}
public class Sub : IDynamicSuperProperties
{
    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        enterPropertys.Add("sub", System.DateTime.Now);
        return enterPropertys;
    }
}
public class Substate : IDynamicSuperProperties
{
    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> enterPropertys = new Dictionary<string, object>();
        enterPropertys.Add("substate", System.DateTime.Now);
        return enterPropertys;
    }
}
}
