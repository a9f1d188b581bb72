/*
 * Maps a server choice to the address of a remote semantic lookup and answers graph dictionary
 * requests: a null request gets a response whose alert is a bad request, and any other request
 * gets a new response with nothing else set.
 */
using Newtonsoft.Json;
using SMCore.Semantic.Models.Requests;
using SMLite.Implements.Geo;
using SMLite.Methods;
using SMLite.Models;
using SMModels.Graph.Requests;
using SMModels.Graph.Responses;
using SMModels.Names;
using SMUtility;
using UMKBNeedStuff.DataContainer.Billing;
using UMKBRequests.Models;

namespace SMApi.Graph.Methods
{
    public class Graph
    {
        private static string GetSemanticList(Config.Server server)
        {
            switch (server)
            {
                case Config.Server.Dev:
                    return "https://dev.kb-service.example/api/umkb/getsemanticnewbigid";
                case Config.Server.Prod:
                    return "https://kb-service.example/api/umkb/getsemanticnewbigid";
            }
            // Any server value other than Dev or Prod falls through to an empty address.
            return "";
        }

        public static ResponseGraphDictionary GetGraphDictionary(RequestGraph request, Config.Server server)
        {
            if (request is null)
            {
                return new ResponseGraphDictionary
                {
                    Alert = Alert.BadRequest()
                };
            }
            else
            {
                var result = new ResponseGraphDictionary();
                return result;
            }
        }
    }
}
