namespace MELVILIX
{
    /// <summary>
    /// Currency bar layouts of CommonUI, numbered in declaration order. NULL (0) means no tab:
    /// ShowCurrencyTab and SetMenuTab leave the bar as it is. Panels pass these numbers to
    /// SetMenuTab directly, e.g. EquipmentUI uses 6 (Equip).
    /// </summary>
    public enum CurrencyTab
    {
        NULL,
        NormalUI,
        Tavern,
        Shop,
        Hero,
        Weapon,
        Equip,
        Guild,
        Gear,
        Compound,
        Mech,
        Counter,
        Equip_UI,
        Hero_UI
    }

    /// <summary>
    /// Keys of CommonUI.TabUICanvasInfo. ShowCurrencyTab looks the canvas layering up by the
    /// current CurrencyTab number, so the bars are numbered in declaration order like the tabs and
    /// every tab from 1 to 13 has a bar entry.
    /// </summary>
    public enum MemuBarEnum
    {
        CommonUI,
        OpenUI,
        StarUI,
        AppUI,
        HomeUI,
        GameUI,
        GameUI2,
        ShopUI,
        DyeUI,
        RobotUI,
        GuildUI,
        BadgeUI,
        WeaponUI,
        StarLightUI
    }

    /// <summary>
    /// Currency tab ids nested the way MonthCardUi names them.
    /// </summary>
    public static class UiEnum
    {
        public enum MenuTabID
        {
            OTHERS = (int)CurrencyTab.NormalUI
        }
    }

    /// <summary>
    /// Currency tab ids as int constants, for SetMenuTab calls without a cast.
    /// </summary>
    public class EM_MenuTab
    {
        public const int UIEXIT = (int)CurrencyTab.NormalUI;
    }
}
