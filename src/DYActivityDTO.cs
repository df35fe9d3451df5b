/*
 * Holds a list of opened activity entries, created empty on construction.
 */
using System.Collections.Generic;

public class DYActivityDTO : DYBaseDTO
{
    //开了过的 pos====actId
    public List<int> OpenedList;

    public DYActivityDTO()
    {
        OpenedList = new List<int>();
    }
}
