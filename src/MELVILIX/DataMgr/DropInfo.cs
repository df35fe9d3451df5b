/*
 * Holds one drop: its item id, amount and source drop id, with AddCount adding onto the amount
 * when the same item drops again.
 */
namespace MELVILIX.DataMgr
{
    public class DropInfo
    {
        public int DropId;
        public int DropItem;
        public double DropCount;
        public double CurCount=0;

        public void SetData(int id, double count,int dropId=0)
        {
            DropItem = id;
            DropCount = count;
            DropId = dropId;
        }

        public void AddCount(double count)
        {
            DropCount += count;
        }

        public override string ToString()
        {
            return "id " + DropItem.ToString() +
                "  count " + DropCount.ToString();
        }
    }
}
