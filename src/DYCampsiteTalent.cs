/// <summary>
/// Record of one campsite talent, identified only by its Id.
/// </summary>
public class DYCampsiteTalent
{
    public int Id;//天赋Id

    public DYCampsiteTalent()
    {
        Id = 0;
    }

    public DYCampsiteTalent(int id)
    {
        Id = id;
    }
}
