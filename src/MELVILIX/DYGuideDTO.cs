/*
 * Data object for finished guides, keyed by string; the dictionary is created empty instead of
 * being left null.
 */
using System.Collections.Generic;

namespace MELVILIX
{ 
    public class DYGuideDTO : DYBaseDTO
    {
        public Dictionary<string, int> FinishGuids;

        public DYGuideDTO()
        {
            FinishGuids = new Dictionary<string, int>();
        }
    }
}
