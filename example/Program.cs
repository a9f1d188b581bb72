/*
 * Runs each public call against the service (UMKB_URL points it at the stand-in) for records of
 * stubs/Umkb/data.json and prints each response. The access key is the first argument.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SMApi.Config;
using SMLite.Models;
using SMModels.Boolean.Requests;
using SMModels.Graph.Requests;
using SMModels.Names.Requests;
using SMModels.Varchar.Requests;

namespace Example
{
    /// <summary>
    /// Runs the calls one after another with one key and one list of ids, and prints every
    /// response, including one that carries only an alert.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            var key = args.Length > 0 ? args[0] : "";
            // Combined ids: (1, 10) gives 2^32 + 10 = 4294967306. Every filter below shares this
            // list.
            var ids = new List<ulong> { LibId.GetULongId(1, 10), LibId.GetULongId(1, 11), LibId.GetULongId(2, 20) };
            // One names request goes to all three Names calls, so they read the same ids and
            // language.
            var names = new RequestNames { Key = key, Filter = new List<FilterNames> { new FilterNames { UlongIds = ids, Field = new List<string>(), Lang = new List<string> { "ru" } } } };

            Print(SMApi.Boolean.Methods.Boolean.GetBooleanDictionaryListDB(new RequestBoolean { Key = key, Filter = new List<FilterBoolean> { new FilterBoolean { UlongIds = ids, Field = new List<string>() } } }, Server.Dev));
            // RequestGraph has no properties, so this call carries no key.
            Print(SMApi.Graph.Methods.Graph.GetGraphDictionary(new RequestGraph(), Server.Dev));
            Print(SMApi.Names.Methods.Names.GetNamesDictionary(names, Server.Dev));
            Print(SMApi.Names.Methods.Names.GetNamesDictionaryFields(names, Server.Dev));
            Print(SMApi.Names.Methods.Names.GetNamesDictionaryListDB(names, Server.Dev));
            Print(SMApi.Varchar.Methods.Varchar.GetVarcharDictionaryListDB(new RequestVarchar { Key = key, Filter = new List<FilterVarchar> { new FilterVarchar { UlongIds = ids, Field = new HashSet<string>() } } }, Server.Dev));
        }

        private static void Print(object response)
        {
            // Json.NET writes a null response as the text null.
            Console.WriteLine(JsonConvert.SerializeObject(response, Formatting.Indented));
        }
    }
}
