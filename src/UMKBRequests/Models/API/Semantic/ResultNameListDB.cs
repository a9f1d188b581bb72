using System.Collections.Generic;

namespace UMKBRequests.Models.API.Semantic
{
    /// <summary>
    ///     Ответ GetNameListDB: текст имени по составному id
    /// </summary>
    public class ResultNameListDB
    {
        public ApiAlert alert { get; set; }
        public Dictionary<object, string> result { get; set; }
    }
}
