/// <summary>
/// Counter record for one gift pack in one activity; all four fields start at 0.
/// </summary>
public class DYActivityPurchaseData
{
    public int id; // id
    public int activityId; // 活动id
    public int adCount; // 看过的广告
    public int buyCount; // 充过的值

    public DYActivityPurchaseData()
    {
        this.id = 0;
        this.activityId = 0;
        this.adCount = 0;
        this.buyCount = 0;
    }
}
