/*
 * Text rows by combined record id. Result starts empty rather than null, and Alert stays null
 * until it is set.
 */
using System.Collections.Generic;
using SMLite.Models;

namespace SMModels.Varchar.Responses
{
    public class ResponseVarcharDictionaryListDB
    {
        public Alert Alert { get; set; }
        public Dictionary<ulong, List<FieldsVarcharDB>> Result { get; set; } = new Dictionary<ulong, List<FieldsVarcharDB>>();
    }
}
