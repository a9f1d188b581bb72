/*
 * Every matching names row, grouped by combined record id. Result starts as an empty dictionary.
 */
using System.Collections.Generic;
using SMLite.Models;

namespace SMModels.Names.Responses
{
    public class ResponseNamesDictionaryListDB
    {
        public Alert Alert { get; set; }
        public Dictionary<ulong, List<FieldsNamesDB>> Result { get; set; } = new Dictionary<ulong, List<FieldsNamesDB>>();
    }
}
