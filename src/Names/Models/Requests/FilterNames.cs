/*
 * Names filter: the combined record ids, the wanted fields and the wanted languages, each given as
 * a list.
 */
using System.Collections.Generic;

namespace SMModels.Names.Requests
{
    public class FilterNames
    {
        public List<ulong> UlongIds { get; set; }
        public List<string> Field { get; set; }
        public List<string> Lang { get; set; }
    }
}
