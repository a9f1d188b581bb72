/*
 * One filter: the combined record ids to read and the field names wanted.
 */
using System.Collections.Generic;

namespace SMModels.Boolean.Requests
{
    public class FilterBoolean
    {
        public List<ulong> UlongIds { get; set; }
        public List<string> Field { get; set; }
    }
}
