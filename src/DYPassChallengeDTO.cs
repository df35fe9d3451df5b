/*
 * Records two int values per challenge in PassDic, keyed by the challenge id as a string, plus a
 * list of chapter ids. A lookup creates any missing entry on first access.
 */
using System.Collections.Generic;

public class DYPassChallengeItemDTO
{
    public int ps;
    public int rs;
}

public class DYPassChallengeDTO : DYBaseDTO
{
    public DYPassChallengeDTO()
    {
        PassDic = new Dictionary<string, DYPassChallengeItemDTO>(64);
        NewChapter = new List<int>(32);
    }
    public Dictionary<string, DYPassChallengeItemDTO> PassDic;
    public List<int> NewChapter;

    /// <summary>
    /// Works as get-or-create: an unknown id gets a new entry with both values at zero, added to
    /// PassDic, so this never returns null.
    /// </summary>
    public DYPassChallengeItemDTO GetChallengeItemDTO(int challengeId)
    {
        string idStr = GetIdStr(challengeId);
        DYPassChallengeItemDTO item;
        if (!this.PassDic.TryGetValue(idStr, out item))
        {
            item = new DYPassChallengeItemDTO();
            item.rs = 0;
            item.ps = 0;
            this.PassDic.Add(idStr, item);
        }
        return item;
    }
    /// <summary>
    /// Caches each id's decimal string, so repeated lookups reuse one string instead of formatting
    /// the id each time.
    /// </summary>
    private readonly Dictionary<int, string> id2string = new Dictionary<int, string>();
    private string GetIdStr(int id)
    {
        string str;
        if (!id2string.TryGetValue(id, out str))
        {
            str = id.ToString();
            id2string.Add(id, str);
        }
        return str;
    }
}
