using System.Collections.Generic;
using UMKBRequests.Models.API;

namespace SMModels.Varchar.Responses
{
    /// <summary>
    ///     Ответ GetVarcharWhere: строки, сгруппированные по библиотеке
    /// </summary>
    public class responseVarchar
    {
        public ApiAlert Alert { get; set; }
        public List<KeyValuePair<ushort, List<fieldsVarchar>>> Result { get; set; }
    }
}
