/*
 * The access key and the filters of a varchar read.
 */
using System.Collections.Generic;

namespace SMModels.Varchar.Requests
{
    public class RequestVarchar
    {
        public string Key { get; set; }
        public List<FilterVarchar> Filter { get; set; }
    }
}
