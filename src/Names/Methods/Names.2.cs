/*
 * Looks up names for numeric ids by posting a JSON query per request filter to a remote names
 * service whose address depends on the chosen server. Each query carries the request key, the
 * filter's ids as decimal strings, its selected field and its first language, with the short
 * response type. A blank reply becomes a bad-request alert, and a reply whose alert code is not
 * "200" has its alert copied over; either ends the call at once and drops rows already gathered.
 * The public methods differ in the endpoint used and in how returned rows are shaped.
 */
using Newtonsoft.Json;
using SMLite.Methods;
using SMLite.Models;
using SMModels.Names.Requests;
using SMModels.Names.Responses;
using SMUtility;
using System.Linq;
using UMKBNeedStuff;
using UMKBNeedStuff.DataContainer.Billing;
using UMKBNeedStuff.Requests.UMKB;

namespace SMApi.Names.Methods
{
    public static class Names
    {
        /// <summary>
        /// Address of the per-field names endpoint, used by the field and list methods; any server
        /// other than Dev or Prod yields an empty string.
        /// </summary>
        private static string GetUriGetNameDB(Config.Server server)
        {
            switch (server)
            {
                case Config.Server.Dev:
                    return "https://dev.kb-service.example/api/umkb/GetNamesDB";
                case Config.Server.Prod:
                    return "https://kb-service.example/api/umkb/GetNamesDB";
            }
            return "";
        }

        /// <summary>
        /// Address of the name list endpoint, used only by GetNamesDictionary; unmatched servers
        /// likewise yield an empty string.
        /// </summary>
        private static string GetUriGetNameListDB(Config.Server server)
        {
            switch (server)
            {
                case Config.Server.Dev:
                    return "https://dev.kb-service.example/api/umkb/GetNameListDB";
                case Config.Server.Prod:
                    return "https://kb-service.example/api/umkb/GetNameListDB";
            }
            return "";
        }

        public static ResponseNamesDictionary GetNamesDictionary(RequestNames request, Config.Server server)
        {
            if (request is null)
            {
                return new ResponseNamesDictionary
                {
                    Alert = Alert.BadRequest()
                };
            }
            else
            {
                // Every path inside this loop returns, so only the first filter is ever sent; a
                // request with no filters falls through to an empty response without calling the
                // service.
                foreach (var filter in request.Filter)
                {
                    // Lang.First() throws when the filter lists no language, and languages after
                    // the first are ignored.
                    var webResult = WebUtility.Post(
                        server: GetUriGetNameListDB(server),
                        jsonToSend: Newtonsoft.Json.JsonConvert.SerializeObject(new KeyLibIds
                        {
                            permit = new Permit { key = request.Key },
                            longids = filter.UlongIds.Select(x => x.ToString()).ToList(),
                            SelectField = filter.Field,
                            locale = filter.Lang.First(),
                            responseTypeID = ResponseTypeID.Short
                        }),
                        contentType: "application/json"
                    );

                    // A missing or empty body is reported as a bad request, with no separate
                    // transport error.
                    if (string.IsNullOrEmpty(webResult.Answer))
                        return new ResponseNamesDictionary
                        {
                            Alert = Alert.BadRequest()
                        };

                    var response = JsonConvert.DeserializeObject<UMKBRequests.Models.API.Semantic.ResultNameListDB>(webResult.Answer);
                    // The code is compared as a string, so only the exact text "200" counts as
                    // success.
                    if (response.alert.code != "200")
                    {
                        return new ResponseNamesDictionary
                        {
                            Alert = new Alert
                            {
                                Code = response.alert.code,
                                Title = response.alert.title,
                                Message = response.alert.message,
                                Level = response.alert.level,
                                Sticky = response.alert.sticky
                            }
                        };
                    }

                    return new ResponseNamesDictionary
                    {
                        Alert = null,
                        Result = response.result.Keys.Select(x => ulong.Parse(x.ToString())).ToDictionary(key => key, value => response.result[value.ToString()])
                    };
                }
                return new ResponseNamesDictionary();
            }
        }

        public static ResponseNamesDictionaryField GetNamesDictionaryFields(RequestNames request, Config.Server server)
        {
            if (request is null)
            {
                return new ResponseNamesDictionaryField
                {
                    Alert = Alert.BadRequest()
                };
            }
            else
            {
                var result = new ResponseNamesDictionaryField();
                // Unlike GetNamesDictionary, results from every filter are merged into one
                // response, keyed by id and then by field name.
                foreach (var filter in request.Filter)
                {
                    // Posts to the per-field endpoint rather than the name list one, and reads the
                    // reply as ResponseGetNamesMoreDB.
                    var webResult = WebUtility.Post(
                        server: GetUriGetNameDB(server),
                        jsonToSend: Newtonsoft.Json.JsonConvert.SerializeObject(new KeyLibIds
                        {
                            permit = new Permit { key = request.Key },
                            longids = filter.UlongIds.Select(x => x.ToString()).ToList(),
                            SelectField = filter.Field,
                            locale = filter.Lang.First(),
                            responseTypeID = ResponseTypeID.Short
                        }),
                        contentType: "application/json"
                    );

                    if (string.IsNullOrEmpty(webResult.Answer))
                        return new ResponseNamesDictionaryField
                        {
                            Alert = Alert.BadRequest()
                        };

                    var response = JsonConvert.DeserializeObject<ResponseGetNamesMoreDB>(webResult.Answer);
                    if (response.alert.code != "200")
                    {
                        return new ResponseNamesDictionaryField
                        {
                            Alert = new Alert
                            {
                                Code = response.alert.code,
                                Title = response.alert.title,
                                Message = response.alert.message,
                                Level = response.alert.level,
                                Sticky = response.alert.sticky
                            }
                        };
                    }

                    foreach (var item in response.result)
                    {
                        foreach (var name in item.Value)
                        {
                            // The reply's id key is parsed to ulong; the inner map for a new id is
                            // created and added in the same step, so the following lines fill it.
                            if (!result.Result.TryGetValue(ulong.Parse(item.Key.ToString()), out var fields))
                            {
                                result.Result.Add(ulong.Parse(item.Key.ToString()), fields = new());
                            }
                            // The first text seen for an id and field wins: if id 5 returns field
                            // "name" as "A" and later as "B", "A" is kept, and this also holds
                            // across filters.
                            if (!fields.TryGetValue(name.field, out var field))
                            {
                                fields.Add(name.field, name.text);
                            }
                        }
                    }
                }
                return result;
            }
        }

        public static ResponseNamesDictionaryListDB GetNamesDictionaryListDB(RequestNames request, Config.Server server)
        {
            if (request is null)
            {
                return new ResponseNamesDictionaryListDB
                {
                    Alert = Alert.BadRequest()
                };
            }
            else
            {
                // Keeps every returned row rather than one text per field, collecting them in a
                // list per id across all filters.
                var result = new ResponseNamesDictionaryListDB();
                foreach (var filter in request.Filter)
                {
                    // Uses the same endpoint and payload as GetNamesDictionaryFields; only the
                    // shaping of the reply differs.
                    var webResult = WebUtility.Post(
                        server: GetUriGetNameDB(server),
                        jsonToSend: Newtonsoft.Json.JsonConvert.SerializeObject(new KeyLibIds
                        {
                            permit = new Permit { key = request.Key },
                            longids = filter.UlongIds.Select(x => x.ToString()).ToList(),
                            SelectField = filter.Field,
                            locale = filter.Lang.First(),
                            responseTypeID = ResponseTypeID.Short
                        }),
                        contentType: "application/json"
                    );

                    if (string.IsNullOrEmpty(webResult.Answer))
                        return new ResponseNamesDictionaryListDB
                        {
                            Alert = Alert.BadRequest()
                        };

                    var response = JsonConvert.DeserializeObject<ResponseGetNamesMoreDB>(webResult.Answer);
                    if (response.alert.code != "200")
                    {
                        return new ResponseNamesDictionaryListDB
                        {
                            Alert = new Alert
                            {
                                Code = response.alert.code,
                                Title = response.alert.title,
                                Message = response.alert.message,
                                Level = response.alert.level,
                                Sticky = response.alert.sticky
                            }
                        };
                    }

                    foreach (var item in response.result)
                    {
                        foreach (var name in item.Value)
                        {
                            if (!result.Result.TryGetValue(ulong.Parse(item.Key.ToString()), out var fields))
                            {
                                result.Result.Add(ulong.Parse(item.Key.ToString()), fields = new());
                            }
                            // Rows are appended without any duplicate check, so repeated rows for
                            // an id all appear in its list.
                            fields.Add(new()
                            {
                                Lib = name.lib,
                                Id = (uint)name.id,
                                MasterId = (uint)name.master_id,
                                Field = name.field,
                                Text = name.text,
                                Lang = name.lang,
                                Popularity = uint.TryParse(name.popularity, out uint popularity) ? popularity : null,
                                Weight = name.weight
                            });
                        }
                    }
                }
                return result;
            }
        }
    }
}
