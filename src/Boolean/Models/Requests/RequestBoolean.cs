/*
 * The access key and the filters of a boolean read.
 */
using System.Collections.Generic;

namespace SMModels.Boolean.Requests
{
    public class RequestBoolean
    {
        public string Key { get; set; }
        public List<FilterBoolean> Filter { get; set; }
    }
}
