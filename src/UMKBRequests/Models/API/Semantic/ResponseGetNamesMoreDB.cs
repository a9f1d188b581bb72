using System.Collections.Generic;

namespace UMKBRequests.Models.API.Semantic
{
    /// <summary>
    ///     Ответ GetNamesDB: строки имен по составному id
    /// </summary>
    public class ResponseGetNamesMoreDB
    {
        public ApiAlert alert { get; set; }
        public Dictionary<object, List<fieldsNames>> result { get; set; }
    }
}
