/*
 * A graph response that carries only an Alert, which is null unless set.
 */
using SMLite.Models;

namespace SMModels.Graph.Responses
{
    public class ResponseGraphDictionary
    {
        public Alert Alert { get; set; }
    }
}
