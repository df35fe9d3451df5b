/*
 * Constants for a hero draw quest reward's state: claimable, not claimable, claimed.
 */
namespace MELVILIX.DataMgr
{
    public class HeroDrawQuestState
    {
        //可以领取
        public static int CanGet = 0;
        //不能可以领取
        public static int NONE = 1;
        //已经领取 
        public static int EndGet = 2;
    }
}
