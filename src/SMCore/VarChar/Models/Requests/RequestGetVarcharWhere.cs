using System.Collections.Generic;

namespace SMCore.VarChar.Models.Requests
{
    /// <summary>
    ///     Тело GetVarcharWhere: по библиотеке — "master_id" и, если есть, "field"
    /// </summary>
    public class RequestGetVarcharWhere
    {
        public string Key { get; set; }
        public Dictionary<ushort, Dictionary<string, HashSet<string>>> Request { get; set; }
    }
}
