namespace MELVILIX
{
    /// <summary>
    /// Values of WndUICfg.UILevel. Panels that set none keep the default 2, the standard page
    /// level that jumps close with ClossAllUI(2). NORMAL is for the base screens that stay open
    /// under everything (CommonUI, MainUI...); TOOLTIP, for pop-ups, is that same level 2, so a
    /// jump (and the unlock pop-up) closes the pop-up that holds its go.
    /// </summary>
    public class WndAttribute
    {
        public const int NORMAL = 1;
        public const int TOOLTIP = 2;
    }
}
