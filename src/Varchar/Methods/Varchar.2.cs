/*
 * Fetches varchar field values for a set of long ids with one POST to a remote service chosen by
 * server. Ids from all filters are split into library and local id and grouped per library into a
 * map that holds a "master_id" set of local ids and, optionally, a "field" list. Each group of
 * rows in the reply becomes one list of FieldsVarcharDB, stored under a long id built from library
 * 999 and a master id from that group.
 */
using Newtonsoft.Json;
using SMApi.Names.Methods;
using SMCore.VarChar.Models.Requests;
using SMLite.Methods;
using SMLite.Models;
using SMModels.Names.Requests;
using SMModels.Names.Responses;
using SMModels.Varchar;
using SMModels.Varchar.Requests;
using SMModels.Varchar.Responses;
using SMUtility;
using System.Collections.Generic;
using UMKBNeedStuff.DataContainer.Billing;
using UMKBNeedStuff.Requests.UMKB;
using UMKBRequests.Models.API.Satellite;

namespace SMApi.Varchar.Methods
{
    public class Varchar
    {
        private static string GetUriGetVarcharWhere(Config.Server server)
        {
            switch (server)
            {
                case Config.Server.Dev:
                    return "https://dev.kb-service.example/api/umkb/GetVarcharWhere";
                case Config.Server.Prod:
                    return "https://kb-service.example/api/umkb/GetVarcharWhere";
            }
            // Servers other than Dev and Prod get an empty address.
            return "";
        }

        public static ResponseVarcharDictionaryListDB GetVarcharDictionaryListDB(RequestVarchar request, Config.Server server)
        {
            if (request is null)
            {
                return new ResponseVarcharDictionaryListDB
                {
                    Alert = Alert.BadRequest()
                };
            }
            var response = new ResponseVarcharDictionaryListDB();
            ushort lib = 0;
            var libId = (lib: (ushort)0, localId: (uint)0);
            var request_object = new Dictionary<ushort, Dictionary<string, HashSet<string>>>();

            foreach (var filter in request.Filter)
            {
                foreach (var longid in filter.UlongIds)
                {
                    libId = LibId.ParseULongId(longid);
                    if (!request_object.TryGetValue(libId.lib, out var fieldValue))
                    {
                        request_object.Add(libId.lib, fieldValue = new Dictionary<string, HashSet<string>>());
                    }
                    // The per-library map is set up once, when the first id of that library is
                    // seen; the HashSet drops repeated local ids.
                    if (!fieldValue.TryGetValue("master_id", out var masterId))
                    {
                        fieldValue.Add("master_id", masterId = new HashSet<string>());
                        // The field list is taken only from the filter that first reaches a
                        // library, so fields named by later filters for that library are not sent;
                        // an empty list sends no "field" entry.
                        if (filter.Field.Count > 0)
                            fieldValue.Add("field", filter.Field);
                    }
                    masterId.Add(libId.localId.ToString());
                }
            }

            var webResult = WebUtility.Post(
                server: GetUriGetVarcharWhere(server),
                jsonToSend: Newtonsoft.Json.JsonConvert.SerializeObject(new RequestGetVarcharWhere
                {
                    Key = request.Key,
                    Request = request_object
                }),
                contentType: "application/json"
            );

            // Only an empty body is treated as failure here; unlike the names methods, the reply
            // gets no alert code check.
            if (string.IsNullOrEmpty(webResult.Answer))
                return new ResponseVarcharDictionaryListDB
                {
                    Alert = Alert.BadRequest()
                };

            var resultFields = JsonConvert.DeserializeObject<ResponseVarchars>(webResult.Answer);
            List<FieldsVarcharDB> list = new List<FieldsVarcharDB>();
            uint localId = 0;
            foreach (var varcharsAndMasterId in resultFields.fieldsValues)
            {
                list = new List<FieldsVarcharDB>();
                foreach (var fv in varcharsAndMasterId)
                {
                    // Every row is tagged with library 999, whatever library its id was requested
                    // under.
                    lib = 999;
                    localId = fv.master_id;
                    // An empty weight becomes 0, and otherwise byte.Parse applies, so a value
                    // above 255 or a non-numeric one throws; an empty source id becomes null.
                    list.Add(new FieldsVarcharDB
                    {
                        Lib = lib,
                        Id = fv.id,
                        MasterId = localId,
                        Field = fv.field,
                        Value = fv.value,
                        Weight = !string.IsNullOrEmpty(fv.weight) ? byte.Parse(fv.weight) : (byte)0,
                        SourceId = string.IsNullOrEmpty(fv.source_id) ? (uint?)null : uint.Parse(fv.source_id)
                    });
                }
                // The key uses the master id of the group's last row; an empty group reuses the
                // previous group's lib and id, or 0 and 0 if it comes first.
                response.Result.Add(LibId.GetULongId(lib, localId), list);
            }

            return response;
        }
    }
}
