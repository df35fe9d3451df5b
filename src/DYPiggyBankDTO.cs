/// <summary>
/// Holds an id, a state, a stamp, a purchase timestamp and a time, all starting at zero.
/// </summary>
public class DYPiggyBankDTO : DYBaseDTO
{
    public int id;
    public int state;
    public double stamp;
    public long buy_ts;
    public int time;

    public DYPiggyBankDTO()
    {
        id = 0;
        state = 0;
        stamp = 0;
        time = 0;
    }

}
