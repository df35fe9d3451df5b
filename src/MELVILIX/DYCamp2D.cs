namespace MELVILIX
{
    /// <summary>
    /// Buff source of a buff manager, read by DYBuffFactory: 1 builds the hero and monster buff
    /// classes, 2 the pet ones.
    /// </summary>
    public class DYCamp2D
    {
        public const int Friend_Camp = 2; //友方宠物
    }
}
