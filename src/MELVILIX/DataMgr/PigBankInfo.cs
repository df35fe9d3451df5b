/*
 * Models the current piggy bank tier: seconds played accumulate in _heapSec up to _heapSecMax, and
 * the diamond storage shown is that fraction of the tier's storage limit. The time the bank became
 * full and the last purchase time, both in milliseconds, decide transitions: with no tier yet,
 * unlock picks the lowest tier id; a full bank left unbought past config 1035 minutes is emptied
 * and falls back to the previous tier if there is one; a bought full bank is emptied and moves to
 * the next tier after config 1036 minutes. Mark methods update the fields and copy them into the
 * DTO through MarkSave; InitData must run first.
 */
using System;
using DYProto;

namespace MELVILIX.DataMgr
{
public class PigBankInfo
{
    /// <summary>
    /// Fill target in seconds; the config value is in minutes.
    /// </summary>
    private int _heapSecMax => Global.gApp.gGameData.GetGeneralInt(1037)*60;

    private DYPiggyBankDTO _dto;
    private int _bankId;
    private long _tsFull;
    private long _tsBuy;
    private int _heapSec;
    private DYFF_PiggyBankItem _tab;
    private int _heapSecChange;

    public void InitData(DYPiggyBankDTO data)
    {
        _dto = data;
        _bankId = data.id;
        _tsFull = (long)data.stamp;
        _tsBuy = data.buy_ts;
        _heapSec = data.time;
        _tab = Global.gApp.gGameData.PiggyBankData.Get(_bankId);
        _heapSecChange = 0;
    }

    public void ChangeToV2(DYPiggyBankDTO data)
    {
        // 升到 V2，兼容储蓄罐 V1 结算了储蓄罐金额但没买的情况
        if (data.state == 0 && GetBankIdPrev() > 0)
        {
            // _tsBuy takes the stamp value for data saved with state 0 on a tier that has a
            // predecessor.
            _tsBuy = (long)data.stamp;
        }
    }

    public int GetPayId()
    {
        return _tab.payId;
    }

    public string GetPrice()
    {
        return Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(GetPayId());
    }

    public int GetStorage(bool isPrev = false)
    {
        var storageMax = GetStorageMax();
        // Example: 1800 of 3600 seconds with a limit of 500 gives 250; the result never exceeds
        // the limit.
        var storage = (float)(_heapSec * storageMax) / _heapSecMax;
        if (isPrev)
        {
            // isPrev removes the last pass's gain, giving the storage before it.
            storage = (float)((_heapSec - _heapSecChange) * storageMax) / _heapSecMax;
        }
        return Math.Min((int)storage, storageMax);
    }

    // 结束时刻
    public double GetBuyEndTime()
    {
        // No countdown once bought after filling; otherwise the remaining milliseconds of the
        // config 1035 window are returned, or 0 outside it.
        if (_tsBuy > _tsFull)
        {
            return 0;
        }
        var minInterval = Global.gApp.gGameData.GetGeneralInt(1035) * 60 * 1000;
        var ts = _tsFull + minInterval;
        var now = DateTimeUtil.GetMills(DateTime.Now);
        var dtt = ts - now;
        if (ts > now && dtt <= minInterval)
        {
            return dtt;
        }
        return 0;
    }

    private int GetStorageChange(int change)
    {
        var storageMax = GetStorageMax();
        return Math.Min((int)((float)(change * storageMax) / _heapSecMax), storageMax);
    }

    public float GetStorageProgress(bool isPrev = false)
    {
        return (float)GetStorage(isPrev) / GetStorageMax();
    }

    public int GetStorageMax()
    {
        return _tab.storagelimit;
    }

    public string GetIcon()
    {
        return _tab.icon;
    }

    public string GetIconLarge()
    {
        return _tab.bankimg;
    }

    public string GetIconLargeBroken()
    {
        return _tab.brokenicon;
    }

    public string GetBG()
    {
        return _tab.bg;
    }

    public int GetMultipleTipsId()
    {
        return _tab.multiple;
    }

    public bool IsFull()
    {
        return _heapSec >= _heapSecMax;
    }

    public bool IsWaitNext()
    {
        var minInterval = Global.gApp.gGameData.GetGeneralInt(1036) * 60 * 1000;
        var ts = _tsBuy + minInterval;
        var now = DateTimeUtil.GetMills(DateTime.Now);
        if (now < ts)
        {
            return true;
        }
        return false;
    }

    public int GetDiamondChange()
    {
        return GetStorageChange(_heapSecChange);
    }

    #region Mark

    public bool MarkUnlock()
    {
        if (_bankId != 0)
        {
            return false;
        }
        // 取解锁中的第一个层级
        var id = Int32.MaxValue;
        foreach (var item in Global.gApp.gGameData.PiggyBankData.items)
        {
            id = Math.Min(id, item.id);
        }
        _bankId = id;
        _tab = Global.gApp.gGameData.PiggyBankData.Get(_bankId);
        _heapSec = 0;
        MarkSave();
        return true;
    }

    public void MarkBuy()
    {
        _tsBuy = (long)DateTimeUtil.GetMills(DateTime.Now);
        MarkSave();
    }

    public bool MarkExpired()
    {
        // 过期
        if (_bankId == 0)
        {
            return false;
        }
        if (!IsFull())
        {
            return false;
        }
        // Expiry needs no purchase since the bank filled, while the next-stage check below needs
        // one.
        if (_tsBuy > _tsFull)
        {
            return false;
        }
        var minInterval = Global.gApp.gGameData.GetGeneralInt(1035) * 60 * 1000;
        var ts = _tsFull + minInterval;
        var now = DateTimeUtil.GetMills(DateTime.Now);
        if (now < ts)
        {
            return false;
        }
        // Falls back to the tier whose nextId points here; with no such tier the bank stays on
        // this tier but is emptied.
        MarkChangeBank(GetBankIdPrev());
        MarkSave();
        return true;
    }

    public bool MarkNextStage()
    {
        // 升级
        if (_bankId == 0)
        {
            return false;
        }
        if (!IsFull())
        {
            return false;
        }
        if (_tsBuy < _tsFull)
        {
            return false;
        }
        var minInterval = Global.gApp.gGameData.GetGeneralInt(1036) * 60 * 1000;
        var ts = _tsBuy + minInterval;
        var now = DateTimeUtil.GetMills(DateTime.Now);
        if (now < ts)
        {
            return false;
        }
        // A nextId of 0 keeps the current tier and only empties it.
        MarkChangeBank(GetBankIdNext());
        MarkSave();
        return true;
    }

    public void MarkPassEnd(DYPassInfo passInfo)
    {
        var heapSecPrev = _heapSec;
        var heapSecTemp = _heapSec + passInfo.GetPlayGameTime();
        _heapSec = Math.Min(heapSecTemp, _heapSecMax);
        // _tsFull changes only on the pass that moves the bank into full.
        if (heapSecPrev < _heapSec && IsFull())
        {
            _tsFull = (long)DateTimeUtil.GetMills(DateTime.Now);
        }
        // Example: 3500 + 300 with a 3600 cap stores 3600 and records a change of 100.
        _heapSecChange = _heapSec - heapSecPrev;
        MarkSave();
    }

    #endregion
    
    #region Utils

    private int GetBankIdPrev()
    {
        foreach (var item in Global.gApp.gGameData.PiggyBankData.items)
        {
            if (item.nextId > 0 && item.nextId == _bankId)
            {
                return item.id;
            }
        }
        return 0;
    }

    private int GetBankIdNext()
    {
        return Global.gApp.gGameData.PiggyBankData.Get(_bankId).nextId;
    }

    private void MarkChangeBank(int bankId)
    {
        _heapSec = 0;
        if (bankId > 0)
        {
            _bankId = bankId;
            _tab = Global.gApp.gGameData.PiggyBankData.Get(_bankId);
            MarkSave();
        }
    }

    /// <summary>
    /// Getters read the fields, but saving reads the DTO, so each Mark change is followed by this
    /// copy.
    /// </summary>
    private void MarkSave()
    {
        _dto.id = _bankId;
        _dto.stamp = _tsFull;
        _dto.buy_ts = _tsBuy;
        _dto.time = _heapSec;
    }

    #endregion
}
}
