/*
 * For each combined record id, a map from field name to text. Result starts empty, not null.
 */
using System.Collections.Generic;
using SMLite.Models;

namespace SMModels.Names.Responses
{
    public class ResponseNamesDictionaryField
    {
        public Alert Alert { get; set; }
        public Dictionary<ulong, Dictionary<string, string>> Result { get; set; } = new Dictionary<ulong, Dictionary<string, string>>();
    }
}
