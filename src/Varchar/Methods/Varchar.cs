/*
 * Fetches text attribute values for a set of combined record ids from the knowledge-base service.
 * GetVarcharDictionaryListDB groups the caller's ids by library into one request body and posts it
 * with the key to the address GetUriGetVarcharWhere picks for the server. It then maps the reply
 * into FieldsVarcharDB lists. A null request or an empty reply yields a bad-request alert, and any
 * reply alert code other than "200" is copied into the returned alert in place of a result.
 */
using System.Collections.Generic;
using SMModels.Varchar;
using SMModels.Varchar.Requests;
using SMModels.Varchar.Responses;

namespace SMApi.Varchar.Methods
{
    public class Varchar
    {
        /// <summary>
        /// Any server value other than Dev or Prod falls through to an empty address.
        /// </summary>
        private static string GetUriGetVarcharWhere(Config.Server server)
        {
            switch (server)
            {
                case Config.Server.Dev:
                    return "https://dev.api.example/api/umkb/GetVarcharWhere";
                case Config.Server.Prod:
                    return "https://api.example/api/umkb/GetVarcharWhere";
            }

            return "";
        }

        public static ResponseVarcharDictionaryListDB GetVarcharDictionaryListDB(RequestVarchar request,
            Config.Server server)
        {
            if (request == null)
            {
                return new ResponseVarcharDictionaryListDB
                {
                    Alert = SMLite.Models.Alert.BadRequest()
                };
            }

            var responseResult = new ResponseVarcharDictionaryListDB();
            
            (ushort lib, uint id) parseULongId = (0,0);
            // Body keyed by library, then by the names "master_id" and, when present, "field". For
            // example, ids that split into lib 3 with ids 10 and 11 give {3: {"master_id":
            // {"10","11"}, "field": the filter's fields}}.
            var idsLibField = new Dictionary<ushort, Dictionary<string, HashSet<string>>>();
            foreach (var varcharFilter in request.Filter)
            {
                foreach (var ulongId in varcharFilter.UlongIds)
                {
                    parseULongId = SMLite.Models.LibId.ParseULongId(ulongId);

                    if (!idsLibField.TryGetValue(parseULongId.lib, out var fieldIdsDictionary))
                    {
                        idsLibField.Add(parseULongId.lib, fieldIdsDictionary = new Dictionary<string, HashSet<string>>());
                    }

                    if (!fieldIdsDictionary.TryGetValue("master_id", out var idsHashSet))
                    {
                        // The field set is attached only when a library's entry is first created,
                        // so only the filter that first reaches a library decides its field list.
                        // The set is stored by reference, not copied.
                        fieldIdsDictionary.Add("master_id", idsHashSet = new HashSet<string>());
                        
                        if (varcharFilter.Field.Count > 0)
                        {
                            fieldIdsDictionary.Add("field", varcharFilter.Field);
                        }
                    }
                    
                    // Ids are sent as decimal strings, and the hash set drops repeated ids within
                    // a library.
                    idsHashSet.Add(parseULongId.id.ToString());
                }
            }

            var resultHttp = SMUtility.WebUtility.Post(GetUriGetVarcharWhere(server),
                Newtonsoft.Json.JsonConvert.SerializeObject(new SMCore.VarChar.Models.Requests.RequestGetVarcharWhere
                {
                    Key = request.Key,
                    Request = idsLibField
                }),
                "application/json");

            if (string.IsNullOrEmpty(resultHttp.Answer))
            {
                return new ResponseVarcharDictionaryListDB
                {
                    Alert = SMLite.Models.Alert.BadRequest()
                };
            }

            var actualResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<responseVarchar>(resultHttp.Answer);
            
            // Alert codes are compared as strings, and anything but "200" ends the call with the
            // service's own alert fields.
            if (actualResponse.Alert.code != "200")
            {
                return new ResponseVarcharDictionaryListDB
                {
                    Alert = new SMLite.Models.Alert
                    {
                        Code = actualResponse.Alert.code,
                        Title = actualResponse.Alert.title,
                        Message = actualResponse.Alert.message,
                        Level = actualResponse.Alert.level,
                        Sticky = actualResponse.Alert.sticky
                    }
                };
            }

            List<FieldsVarcharDB> listField;
            
            ushort lib = 0;
            uint masterId = 0;
            foreach (var fields in actualResponse.Result)
            {
                foreach (var field in fields.Value)
                {
                    lib = fields.Key;
                    masterId = (uint) field.master_id;

                    // Each field is stored under the combined id rebuilt from its library and its
                    // own master id, so one library group may fill several records.
                    if (!responseResult.Result.TryGetValue(SMLite.Models.LibId.GetULongId(lib, masterId), out listField))
                    {
                        responseResult.Result.Add(SMLite.Models.LibId.GetULongId(lib, masterId), listField = new List<FieldsVarcharDB>());
                    }
                    
                    // An empty weight becomes 0 and a source id that does not parse as an unsigned
                    // integer becomes null. A non-empty weight outside 0 to 255 makes byte.Parse
                    // throw.
                    listField.Add(new FieldsVarcharDB
                    {
                        Lib = lib,
                        Id = (uint)field.id,
                        MasterId = (uint)field.master_id,
                        Field = field.field,
                        Value = field.value,
                        Weight = !string.IsNullOrEmpty(field.weight) ? byte.Parse(field.weight) : byte.MinValue,
                        SourceId = uint.TryParse(field.source_id, out var sourceId) ? (uint?)sourceId : null
                    });
                }
            }

            return responseResult;
        }
    }
}
