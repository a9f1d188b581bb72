/*
 * Holds the graph lookup: an address picker for the development and production servers, and
 * GetGraphDictionary. That method rejects a null request with a bad-request alert and otherwise
 * returns a new, empty response without contacting the service.
 */
using SMModels.Graph.Requests;
using SMModels.Graph.Responses;

namespace SMApi.Graph.Methods
{
    /// <summary>
    ///     Работа с семантическим графом
    /// </summary>
    public class Graph
    {
        private static string GetSemanticList(Config.Server server)
        {
            
            // Other server values give an empty address.
            switch (server)
            {
                case Config.Server.Dev:
                    return "https://dev.api.example/api/umkb/getsemanticnewbigid";
                case Config.Server.Prod:
                    return "https://api.example/api/umkb/getsemanticnewbigid";
            }

            return "";
        }
        
        public static ResponseGraphDictionary GetGraphDictionary(RequestGraph request, Config.Server server)
        {
            if (request == null)
            {
                return new ResponseGraphDictionary
                {
                    Alert = SMLite.Models.Alert.BadRequest()
                };
            }
            return new ResponseGraphDictionary();
        }
    }
}
