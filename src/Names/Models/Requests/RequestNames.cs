/*
 * The access key and the filters of a names read.
 */
using System.Collections.Generic;

namespace SMModels.Names.Requests
{
    public class RequestNames
    {
        public string Key { get; set; }
        public List<FilterNames> Filter { get; set; }
    }
}
