/*
 * Varchar filter. The fields come as a set, so each name counts only once.
 */
using System.Collections.Generic;

namespace SMModels.Varchar.Requests
{
    public class FilterVarchar
    {
        public List<ulong> UlongIds { get; set; }
        public HashSet<string> Field { get; set; }
    }
}
