/*
 * Posts an access key, record ids and a field selection as JSON to the server's GetBooleanList
 * endpoint. It then turns the rows of yes/no values in the reply into a dictionary keyed by the
 * combined ulong record id. Both public methods build the same request and share the URI helper.
 * They differ in how the reply is checked and grouped: one keeps every field entry as a detailed
 * record, the other keeps one value per field name. A null request, an empty reply or a failing
 * first alert each end in a response that carries only an Alert.
 */
using Newtonsoft.Json;
using SMLite.Models;
using SMUtility;
using System.Collections.Generic;
using System.Linq;
using UMKBNeedStuff;
using UMKBNeedStuff.Interfaces.Parts;
using static UMKBNeedStuff.ServerParameter;
using UMKBNeedStuff.SMModels;
using UMKBNeedStuff.SMModels.Boolean;
using UMKBNeedStuff.SMModels.Boolean.Requests;
using UMKBNeedStuff.SMModels.Boolean.Responses;
using UMKBRequests.Models;
using UMKBRequests.Models.API.Satellite;

namespace SMApi.Boolean.Methods
{
    public class Api : IBoolean
    {
        IBoolean _booleanImplementation;
        #region URI

        /// <summary>
        /// The endpoint path is appended to whatever base address UrlServers gives for the chosen
        /// server, so both methods call the same route on that server.
        /// </summary>
        private static string GetUriGetBooleanList(Server server)
        {
            return 
                $"{ServerParameter.UrlServers(server)}/api/umkb/GetBooleanList";
        }

        #endregion

        #region Dictionary<ulong, List<FieldsBooleanDB>>

        /// <summary>
        /// Each key maps to the full list of entries returned for that record, keeping lib, ids,
        /// weight and the optional source id.
        /// </summary>
        public ResponseBooleanDictionaryListDB GetBooleanDictionaryListDB(
            RequestBoolean request, Server server)
        {
            // A null request is answered with a bad-request alert before anything is sent.
            if (request == null)
            {
                return new ResponseBooleanDictionaryListDB
                {
                    Alert =
                        Alert.GetBadRequest(
                            "Сервер обнаружил в запросе клиента синтаксическую ошибку.",
                            "Bad Request")
                };
            }

            var response = new ResponseBooleanDictionaryListDB();
            // Every ulong id is split back into its lib and id parts, because the server takes
            // them as separate values; libids keeps the order of UlongIds.
            var requestApi = new RequestSatellite
            {
                permit = new UMKBRequests.Models.API.Codes.Permit { key = request.Key },
                libids = request.UlongIds.Select(x =>
                    new UMKBRequests.Models.API.Codes.Libids
                    {
                        lib = LibId.ExtractLibFromULongId(x),
                        id = LibId.ExtractIdFromULongId(x)
                    }).ToList(),
                SelectField = request.Field
            };

            var result = WebUtility.Post(GetUriGetBooleanList(server),
                JsonConvert.SerializeObject(requestApi),
                ServerParameter.ContentTypeJson);

            // An empty or missing answer is reported with the same bad-request alert as a null
            // request, so callers cannot tell the two apart by the alert alone.
            if (string.IsNullOrEmpty(result.Answer))
            {
                return new ResponseBooleanDictionaryListDB
                {
                    Alert =
                        Alert.GetBadRequest(
                            "Сервер обнаружил в запросе клиента синтаксическую ошибку.",
                            "Bad Request")
                };
            }

            var json = JsonConvert.DeserializeObject<ResponseBoolean>(result.Answer);

            // Only the first alert is inspected. Any code other than "200" is copied into the
            // result as is, and a reply with no alerts at all is treated as a bad request.
            if (json.alerts.Count() > 0)
            {
                var alert = json.alerts.First();
                if (alert.code != "200")
                {
                    return new ResponseBooleanDictionaryListDB
                    {
                        Alert = new Alert
                        {
                            Code = alert.code,
                            Level = alert.level,
                            Message = alert.message,
                            Title = alert.title,
                            Sticky = alert.sticky
                        }
                    };
                }
            }
            else
            {
                return new ResponseBooleanDictionaryListDB
                {
                    Alert =
                        Alert.GetBadRequest(
                            "Сервер обнаружил в запросе клиента синтаксическую ошибку.",
                            "Bad Request")
                };
            }

            // lib and masterId come from the first entry of each row, so every entry in that row
            // is filed under that row's record even if its own master_id differs. Empty rows are
            // skipped.
            ushort lib = 0;
            uint masterId = 0;
            foreach (var row in json.result)
            {
                if (row.Count() > 0)
                {
                    lib = row[0].lib;
                    masterId = (uint)row[0].master_id;

                    var ulongId = LibId.GetULongId(lib, masterId);

                    List<FieldsBooleanDB> fbList;
                    // Rows that share a record key append to one list rather than replacing it.
                    if (!response.Result.TryGetValue(ulongId, out fbList))
                    {
                        response.Result.Add(ulongId, fbList = new List<FieldsBooleanDB>());
                    }

                    foreach (var field in row)
                    {
                        // Each entry must carry a value, since Nullable.Value throws when it is
                        // null. A missing source_id stays null instead of becoming zero.
                        fbList.Add(new FieldsBooleanDB
                        {
                            Lib = field.lib,
                            Id = (uint)field.id,
                            MasterId = (uint)field.master_id,
                            Field = field.field,
                            Value = field.value.Value,
                            Weight = (byte)field.weight,
                            SourceId = !field.source_id.HasValue ? default(uint?) : (uint)field.source_id

                        });
                    }
                }
            }
            return response;
        }

        #endregion

        #region Dictionary<ulong, Dictionary<string,bool>>

        /// <summary>
        /// Unlike the list version, each entry is keyed by its own lib and master_id, and each
        /// record keeps only one value per field name.
        /// </summary>
        public ResponseBooleanDictionaryField GetBooleanDictionaryFields(
            RequestBoolean request, Server server)
        {
            // A null request gets the same bad-request alert as in the list version.
            if (request == null)
            {
                return new ResponseBooleanDictionaryField
                {
                    Alert =
                        Alert.GetBadRequest(
                            "Сервер обнаружил в запросе клиента синтаксическую ошибку.",
                            "Bad Request")
                };
            }

            var response = new ResponseBooleanDictionaryField();
            var requestApi = new RequestSatellite
            {
                permit = new UMKBRequests.Models.API.Codes.Permit { key = request.Key },
                libids = request.UlongIds.Select(x =>
                    new UMKBRequests.Models.API.Codes.Libids
                    {
                        lib = LibId.ExtractLibFromULongId(x),
                        id = LibId.ExtractIdFromULongId(x)
                    }).ToList(),
                SelectField = request.Field
            };

            var result = WebUtility.Post(GetUriGetBooleanList(server),
                JsonConvert.SerializeObject(requestApi),
                ServerParameter.ContentTypeJson);

            if (string.IsNullOrEmpty(result.Answer))
            {
                return new ResponseBooleanDictionaryField
                {
                    Alert =
                        Alert.GetBadRequest(
                            "Сервер обнаружил в запросе клиента синтаксическую ошибку.",
                            "Bad Request")
                };
            }

            var json = JsonConvert.DeserializeObject<ResponseBoolean>(result.Answer);
            // As in the list version, a reply with no alerts is treated as a bad request; only a
            // first alert code of "200" lets parsing go on.
            if (json.alerts.Count() == 0)
            {
                return new ResponseBooleanDictionaryField
                {
                    Alert =
                        Alert.GetBadRequest(
                            "Сервер обнаружил в запросе клиента синтаксическую ошибку.",
                            "Bad Request")
                };
            }
            if (json.alerts[0].code != "200")
            {
                return new ResponseBooleanDictionaryField
                {
                    Alert = new UMKBNeedStuff.SMModels.Alert
                    {
                        Code = json.alerts[0].code,
                        Level = json.alerts[0].level,
                        Message = json.alerts[0].message,
                        Title = json.alerts[0].title,
                        Sticky = json.alerts[0].sticky
                    }
                };
            }

            // Empty rows add nothing, since the inner loop simply does not run.
            foreach (var row in json.result)
            {
                foreach (var field in row)
                {
                    var ulongId = LibId.GetULongId(field.lib, (uint) field.master_id);
                    if (!response.Result.TryGetValue(ulongId, out var d))
                    {
                        response.Result.Add(ulongId, d = new Dictionary<string, bool>());
                    }

                    // If a field name repeats for one record, for example true and then false, the
                    // map keeps true and ignores the later false instead of throwing on Add.
                    if (!d.ContainsKey(field.field))
                    {
                        d.Add(field.field, field.value.Value);
                    }
                }
            }
            return response;
        }

        #endregion
    }
}
