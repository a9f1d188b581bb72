/*
 * Stand-in for the knowledge-base service, for runs and tests on this machine. It serves
 * POST /api/umkb/GetBooleanList, GetNameListDB, GetNamesDB and GetVarcharWhere, computing each
 * reply from the request body and the rows of data.json (or of the file that --data names).
 * A request with an empty key gets a "401" alert and an empty result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SMCore.VarChar.Models.Requests;
using SMLite.Models;
using SMModels.Varchar.Responses;
using UMKBNeedStuff.Requests.UMKB;
using UMKBRequests.Models.API;
using UMKBRequests.Models.API.Satellite;
using UMKBRequests.Models.API.Semantic;

namespace Umkb
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        ///     Builds the server; --urls says where it listens, --data which rows it serves.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var data = JObject.Parse(File.ReadAllText(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json")));
            var booleans = data["boolean"].ToObject<List<fieldsBoolean>>();
            var names = data["names"].ToObject<List<fieldsNames>>();
            var varchars = data["varchar"].ToObject<Dictionary<ushort, List<fieldsVarchar>>>();
            var app = builder.Build();

            app.MapPost("/api/umkb/GetBooleanList", async (HttpRequest http) =>
            {
                var request = await Read<RequestSatellite>(http);
                var alert = Check(request.permit?.key);
                var result = alert.code != "200"
                    ? new List<List<fieldsBoolean>>()
                    : request.libids
                        .Select(x => booleans.Where(b => b.lib == x.lib && b.master_id == x.id && Selected(request.SelectField, b.field)).ToList())
                        .ToList();
                return Reply(new { alerts = new[] { alert }, result });
            });

            // Names rows of each asked record in the asked language and fields, by combined id.
            Dictionary<object, List<fieldsNames>> SelectNames(KeyLibIds request)
            {
                var result = new Dictionary<object, List<fieldsNames>>();
                foreach (var longId in request.longids)
                {
                    var (lib, id) = LibId.ParseULongId(ulong.Parse(longId));
                    var rows = names.Where(n => n.lib == lib && n.master_id == id && n.lang == request.locale && Selected(request.SelectField, n.field)).ToList();
                    if (rows.Count > 0)
                        result[longId] = rows;
                }
                return result;
            }

            app.MapPost("/api/umkb/GetNameListDB", async (HttpRequest http) =>
            {
                var request = await Read<KeyLibIds>(http);
                var alert = Check(request.permit?.key);
                return Reply(new ResultNameListDB
                {
                    alert = alert,
                    result = alert.code != "200" ? new Dictionary<object, string>() : SelectNames(request).ToDictionary(x => x.Key, x => x.Value[0].text)
                });
            });

            app.MapPost("/api/umkb/GetNamesDB", async (HttpRequest http) =>
            {
                var request = await Read<KeyLibIds>(http);
                var alert = Check(request.permit?.key);
                return Reply(new ResponseGetNamesMoreDB
                {
                    alert = alert,
                    result = alert.code != "200" ? new Dictionary<object, List<fieldsNames>>() : SelectNames(request)
                });
            });

            app.MapPost("/api/umkb/GetVarcharWhere", async (HttpRequest http) =>
            {
                var request = await Read<RequestGetVarcharWhere>(http);
                var response = new responseVarchar { Alert = Check(request.Key), Result = new List<KeyValuePair<ushort, List<fieldsVarchar>>>() };
                if (response.Alert.code != "200")
                    return Reply(response);
                foreach (var (lib, where) in request.Request)
                {
                    var libRows = varchars.TryGetValue(lib, out var rows) ? rows : new List<fieldsVarchar>();
                    where.TryGetValue("field", out var fields);
                    response.Result.Add(new KeyValuePair<ushort, List<fieldsVarchar>>(lib, libRows.Where(v => where["master_id"].Contains(v.master_id.ToString()) && (fields == null || fields.Contains(v.field))).ToList()));
                }
                return Reply(response);
            });

            return app;
        }

        private static async Task<T> Read<T>(HttpRequest http)
        {
            using (var reader = new StreamReader(http.Body))
            {
                return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
            }
        }

        private static IResult Reply(object reply)
        {
            return Results.Content(JsonConvert.SerializeObject(reply), "application/json");
        }

        private static ApiAlert Check(string key)
        {
            return string.IsNullOrEmpty(key)
                ? new ApiAlert { code = "401", title = "Unauthorized", message = "Нет ключа доступа", level = "error" }
                : new ApiAlert { code = "200", title = "OK" };
        }

        private static bool Selected(List<string> fields, string field)
        {
            return fields == null || fields.Count == 0 || fields.Contains(field);
        }
    }
}
