using System.Collections.Generic;

namespace UMKBRequests.Models.API.Satellite
{
    /// <summary>
    ///     Ответ GetBooleanList: один внутренний список на запись
    /// </summary>
    public class ResponseBoolean
    {
        public List<ApiAlert> alerts { get; set; }
        public List<List<fieldsBoolean>> result { get; set; }
    }
}
