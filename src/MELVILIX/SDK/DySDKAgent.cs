/*
 * Reward kinds for purchases, and ad click-type codes. The ad names are lower-case identifiers
 * with explicit values running from test_ad 0 to activity_purchase 14.
 */
namespace MELVILIX.SDK
{
    public enum BuyGetRewardType
    {
        Normal = 1,
        Special = 2
    }

    public enum DYAdClickType
    {
        campsite = 13,
        game_lose_double = 2,
        game_win_double = 1,
        hero_resurrection = 7,
        offline_earnings_reward = 9,
        parachute = 11,
        physicalpower = 12,
        shop_daily = 4,
        shop_drawEquip = 5,
        shop_gold = 3,
        shop_WeaponUpgradeProp = 6,
        signin = 10,
        test_ad = 0,
        try_robot = 8,
        activity_purchase = 14
    }
}
