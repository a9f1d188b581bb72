/*
 * Looks up names for combined record ids through two knowledge-base endpoints and returns them in
 * three shapes: a single id-to-text map, per-id maps of field to text, or per-id lists of full
 * name rows. Each public method sends one POST per filter, carrying the caller's key, the ids as
 * strings, the filter's fields and its first language, and reads a JSON reply holding an alert and
 * a result. A null request or an empty reply gives a bad-request alert, and a reply code other
 * than "200" is returned as the alert. All three methods merge every filter's reply into one
 * shared result.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SMModels.Names;
using SMModels.Names.Requests;
using SMModels.Names.Responses;
using UMKBNeedStuff;
using UMKBNeedStuff.DataContainer.Billing;
using UMKBNeedStuff.Requests.UMKB;
using UMKBRequests.Models.API.Semantic;
using WebUtility = SMUtility.WebUtility;
using Alert = SMLite.Models.Alert;

namespace SMApi.Names.Methods
{
    /// <summary>
    ///     Работа с семантикой
    /// </summary>
    public static class Names
    {
        /// <summary>
        ///     Базовый метод
        /// </summary>
        private static string GetUriGetNameDB(Config.Server server)
        {
            // Address used by both field methods; an unknown server value yields an empty string.
            switch (server)
            {
                case Config.Server.Dev:
                    return "https://dev.api.example/api/umkb/GetNamesDB";
                case Config.Server.Prod:
                    return "https://api.example/api/umkb/GetNamesDB";
            }

            return "";
        }

        /// <summary>
        ///     Выбор по списку с погодульным выполнением запросов
        /// </summary>
        private static string GetUriGetNameListDB(Config.Server server)
        {
            // Address used only by GetNamesDictionary; other server values give an empty string.
            switch (server)
            {
                case Config.Server.Dev:
                    return "https://dev.api.example/api/umkb/GetNameListDB";
                case Config.Server.Prod:
                    return "https://api.example/api/umkb/GetNameListDB";
            }

            return "";
        }

        /// <summary>
        ///     GetNamesDictionary - возврат полной записи таблицы имен
        /// </summary>
        public static ResponseNamesDictionary GetNamesDictionary(RequestNames request, Config.Server server)
        {
            if (request == null)
            {
                return new ResponseNamesDictionary
                {
                    Alert = Alert.BadRequest()
                };
            }

            // Shared across filters; the first text seen for an id wins.
            var responseResult = new ResponseNamesDictionary();

            // Filter must not be null, and each filter's Lang must hold at least one entry, since
            // First throws on an empty sequence.
            foreach (var filterRequest in request.Filter)
            {
                // Ids go out as decimal strings, and only the first language of the filter is
                // sent.
                var response = WebUtility.Post(GetUriGetNameListDB(server),
                    JsonConvert.SerializeObject(new KeyLibIds
                    {
                        permit = new Permit
                        {
                            key = request.Key
                        },
                        longids = filterRequest.UlongIds.Select(x => x.ToString()).ToList(),
                        SelectField = filterRequest.Field,
                        locale = filterRequest.Lang.First(),
                        responseTypeID = ResponseTypeID.Lib
                    }),
                    "application/json");

                if (string.IsNullOrEmpty(response.Answer))
                {
                    return new ResponseNamesDictionary
                    {
                        Alert = Alert.BadRequest()
                    };
                }

                var actualResponse = JsonConvert.DeserializeObject<ResultNameListDB>(response.Answer);

                // The service's alert fields are copied one for one, so the caller sees its code,
                // title and message.
                if (actualResponse.alert.code != "200")
                {
                    return new ResponseNamesDictionary
                    {
                        Alert = new Alert
                        {
                            Code = actualResponse.alert.code,
                            Title = actualResponse.alert.title,
                            Message = actualResponse.alert.message,
                            Level = actualResponse.alert.level,
                            Sticky = actualResponse.alert.sticky    
                        }
                    };
                }

                // каст object -> ulong
                foreach (var name in actualResponse.result)
                {
                    responseResult.Result.TryAdd(ulong.Parse(name.Key.ToString()), name.Value);
                }
            }

            return responseResult;
        }
        
        public static ResponseNamesDictionaryField GetNamesDictionaryFields(RequestNames request, Config.Server server)
        {
            if (request == null)
            {
                return new ResponseNamesDictionaryField
                {
                    Alert = Alert.BadRequest()
                };
            }

            // Shared across filters, so results from later filters are added to those from earlier
            // ones.
            var responseResult = new ResponseNamesDictionaryField();

            foreach (var filterRequest in request.Filter)
            {
                var response = WebUtility.Post(GetUriGetNameDB(server),
                    JsonConvert.SerializeObject(new KeyLibIds
                    {
                        permit = new Permit
                        {
                            key = request.Key
                        },
                        longids = filterRequest.UlongIds.Select(x => x.ToString()).ToList(),
                        SelectField = filterRequest.Field,
                        locale = filterRequest.Lang.First(),
                        responseTypeID = ResponseTypeID.Lib
                    }),
                    "application/json");

                // An empty or null answer ends the whole call with a bad-request alert and
                // discards anything already gathered from earlier filters.
                if (string.IsNullOrEmpty(response.Answer))
                {
                    return new ResponseNamesDictionaryField
                    {
                        Alert = Alert.BadRequest()
                    };
                }

                var result = JsonConvert.DeserializeObject<ResponseGetNamesMoreDB>(response.Answer);

                if (result.alert.code != "200")
                {
                    return new ResponseNamesDictionaryField
                    {
                        Alert = new Alert
                        {
                            Code = result.alert.code,
                            Title = result.alert.title,
                            Message = result.alert.message,
                            Level = result.alert.level,
                            Sticky = result.alert.sticky
                        }
                    };
                }

                // The result is keyed by object, and each key's text form is parsed as a ulong, so a
                // key that is not a decimal unsigned number throws.
                foreach (var ulongResult in result.result)
                {
                    foreach (var fieldName in ulongResult.Value)
                    {
                        Dictionary<string, string> valueResult;

                        if (!responseResult.Result.TryGetValue(ulong.Parse(ulongResult.Key.ToString()), out valueResult))
                        {
                            responseResult.Result.Add(ulong.Parse(ulongResult.Key.ToString()), valueResult = new Dictionary<string, string>());
                        }

                        // The first text seen for a field wins, and later rows with the same field
                        // for the same id, from this or a later filter, are dropped. Example: rows
                        // (name, A) then (name, B) for id 7 leave {7: {name: A}}.
                        if (!valueResult.TryGetValue(fieldName.field, out _))
                        {
                            valueResult.Add(fieldName.field, fieldName.text);
                        }
                    }
                }
            }
            
            return responseResult;
        }

        public static ResponseNamesDictionaryListDB GetNamesDictionaryListDB(RequestNames request, Config.Server server)
        {
            if (request == null)
            {
                return new ResponseNamesDictionaryListDB
                {
                    Alert = Alert.BadRequest()
                };
            }
            // Unlike the field map, this keeps every row, so a row returned for two filters
            // appears twice in its id's list.
            var responseResult = new ResponseNamesDictionaryListDB();

            foreach (var filterRequest in request.Filter)
            {
                var response = WebUtility.Post(GetUriGetNameDB(server),
                    JsonConvert.SerializeObject(new KeyLibIds
                    {
                        permit = new Permit
                        {
                            key = request.Key
                        },
                        longids = filterRequest.UlongIds.Select(x => x.ToString()).ToList(),
                        SelectField = filterRequest.Field,
                        locale = filterRequest.Lang.First(),
                        responseTypeID = ResponseTypeID.Lib
                    }),
                    "application/json");

                if (string.IsNullOrEmpty(response.Answer))
                {
                    return new ResponseNamesDictionaryListDB
                    {
                        Alert = Alert.BadRequest()
                    };
                }

                var result = JsonConvert.DeserializeObject<ResponseGetNamesMoreDB>(response.Answer);

                if (result.alert.code != "200")
                {
                    return new ResponseNamesDictionaryListDB
                    {
                        Alert = new Alert
                        {
                            Code = result.alert.code,
                            Title = result.alert.title,
                            Message = result.alert.message,
                            Level = result.alert.level,
                            Sticky = result.alert.sticky
                        }
                    };
                }

                foreach (var ulongResult in result.result)
                {
                    foreach (var fieldName in ulongResult.Value)
                    {
                        List<FieldsNamesDB> listField;

                        // Rows are grouped by the reply's key, not by each row's own lib or
                        // master_id.
                        if (!responseResult.Result.TryGetValue(ulong.Parse(ulongResult.Key.ToString()), out listField))
                        {
                            responseResult.Result.Add(ulong.Parse(ulongResult.Key.ToString()), listField = new List<FieldsNamesDB>());
                        }

                        // The id and master_id are cast to uint, and weight is copied unchanged. A
                        // popularity that does not parse as an unsigned integer becomes null.
                        listField.Add(new FieldsNamesDB
                        {
                            Lib = fieldName.lib,
                            Id = (uint)fieldName.id,
                            MasterId = (uint)fieldName.master_id,
                            Field = fieldName.field,
                            Text = fieldName.text,
                            Lang = fieldName.lang,
                            Popularity = uint.TryParse(fieldName.popularity, out var popularity) ? (uint?)popularity : null,
                            Weight = fieldName.weight
                        });
                    }
                }
            }
            
            return responseResult;
        }
    }
}
