/*
 * Boolean rows by combined record id. Result starts empty rather than null, and Alert stays null
 * until it is set.
 */
using System.Collections.Generic;
using SMLite.Models;

namespace SMModels.Boolean.Responses
{
    public class ResponseBooleanDictionaryListDB
    {
        public Alert Alert { get; set; }
        public Dictionary<ulong, List<FieldsBooleanDB>> Result { get; set; } = new Dictionary<ulong, List<FieldsBooleanDB>>();
    }
}
