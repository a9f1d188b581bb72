using System;
using System.Collections.Generic;
using System.Linq;
using SMApi.Config;
using SMLite.Models;
using SMModels.Boolean.Requests;
using SMModels.Names.Requests;
using SMModels.Varchar.Requests;
using Xunit;
using BooleanApi = SMApi.Boolean.Methods.Boolean;
using NamesApi = SMApi.Names.Methods.Names;
using VarcharApi = SMApi.Varchar.Methods.Varchar;

namespace SMApi.Tests
{
    /// <summary>
    ///     The jobs that post to the knowledge-base service, run against the stand-in's data.json.
    /// </summary>
    public class ServiceTests : IClassFixture<UmkbFixture>
    {
        /// <summary>
        /// Combined ids: Flu is 2^32 + 10, Bronchitis is 2^32 + 11, and Paracetamol is 2^33 + 20.
        /// </summary>
        private static readonly ulong Flu = LibId.GetULongId(1, 10);
        private static readonly ulong Bronchitis = LibId.GetULongId(1, 11);
        private static readonly ulong Paracetamol = LibId.GetULongId(2, 20);
        /// <summary>
        /// No fact expects a row for this record, so its id must never appear among the result
        /// keys.
        /// </summary>
        private static readonly ulong Absent = LibId.GetULongId(3, 30);

        /// <summary>
        /// Reads Flu with an empty field list. Used only by the empty-key fact and the
        /// unreachable-service fact.
        /// </summary>
        private static RequestBoolean BooleanRequest(string key)
        {
            return new RequestBoolean { Key = key, Filter = new List<FilterBoolean> { new FilterBoolean { UlongIds = new List<ulong> { Flu }, Field = new List<string>() } } };
        }

        /// <summary>
        /// Splits the records over two filters with the same language and fields, so each fact also
        /// checks that results from separate filters land in one dictionary. When no fields are
        /// passed, the Field lists are empty.
        /// </summary>
        private static RequestNames NamesRequest(string key, string lang, params string[] fields)
        {
            return new RequestNames
            {
                Key = key,
                Filter = new List<FilterNames>
                {
                    new FilterNames { UlongIds = new List<ulong> { Flu, Bronchitis }, Field = fields.ToList(), Lang = new List<string> { lang } },
                    new FilterNames { UlongIds = new List<ulong> { Paracetamol }, Field = fields.ToList(), Lang = new List<string> { lang } }
                }
            };
        }

        /// <summary>
        /// One filter covers three known records plus Absent, with an empty field set.
        /// </summary>
        private static RequestVarchar VarcharRequest(string key)
        {
            return new RequestVarchar
            {
                Key = key,
                Filter = new List<FilterVarchar> { new FilterVarchar { UlongIds = new List<ulong> { Flu, Bronchitis, Paracetamol, Absent }, Field = new HashSet<string>() } }
            };
        }

        [Fact]
        public void GetBooleanDictionaryListDBGathersEveryFilter()
        {
            // The two filters ask for different fields. Flu is expected to gather its infectious
            // row from the first filter and its chronic row from the second, under a single key.
            var response = BooleanApi.GetBooleanDictionaryListDB(new RequestBoolean
            {
                Key = "key",
                Filter = new List<FilterBoolean>
                {
                    new FilterBoolean { UlongIds = new List<ulong> { Flu }, Field = new List<string> { "infectious" } },
                    new FilterBoolean { UlongIds = new List<ulong> { Flu, Bronchitis, Absent, Paracetamol }, Field = new List<string> { "chronic" } }
                }
            }, Server.Dev);

            Assert.Null(response.Alert);
            // Assert.Equal compares the keys in order, so this read must return Flu, Bronchitis,
            // then Paracetamol, with Absent missing.
            Assert.Equal(new[] { Flu, Bronchitis, Paracetamol }, response.Result.Keys);
            // The infectious row has no source, so its SourceId must stay null rather than become
            // 0.
            Assert.Equal(new[] { ("infectious", false, (byte)2, (uint?)null), ("chronic", true, (byte)1, (uint?)5) },
                response.Result[Flu].Select(x => (x.Field, x.Value, x.Weight, x.SourceId)));
            var paracetamol = Assert.Single(response.Result[Paracetamol]);
            // Lib and MasterId match the combined id (2, 20), while 200 is the row's own Id.
            Assert.Equal(((ushort)2, 200u, 20u, true, (uint?)7), (paracetamol.Lib, paracetamol.Id, paracetamol.MasterId, paracetamol.Value, paracetamol.SourceId));
        }

        [Fact]
        public void GetNamesDictionaryGivesOneTextAnId()
        {
            // With field name and language ru, each record is expected to map to exactly one text.
            var response = NamesApi.GetNamesDictionary(NamesRequest("key", "ru", "name"), Server.Dev);

            Assert.Null(response.Alert);
            Assert.Equal(new Dictionary<ulong, string> { [Flu] = "Грипп", [Bronchitis] = "Бронхит", [Paracetamol] = "Парацетамол" }, response.Result);
        }

        [Fact]
        public void GetNamesDictionaryFieldsMapsFieldsToTexts()
        {
            // No fields are passed, so Flu's map is expected to hold both its name and its
            // synonym.
            var response = NamesApi.GetNamesDictionaryFields(NamesRequest("key", "ru"), Server.Dev);

            Assert.Null(response.Alert);
            Assert.Equal(new Dictionary<string, string> { ["name"] = "Грипп", ["synonym"] = "Инфлюэнца" }, response.Result[Flu]);
            Assert.Equal(new Dictionary<string, string> { ["name"] = "Парацетамол" }, response.Result[Paracetamol]);
        }

        [Fact]
        public void GetNamesDictionaryListDBKeepsEveryRow()
        {
            var response = NamesApi.GetNamesDictionaryListDB(NamesRequest("key", "en"), Server.Dev);

            Assert.Null(response.Alert);
            // In English, Flu is expected to have just one row, and its Popularity must be null.
            var influenza = Assert.Single(response.Result[Flu]);
            Assert.Equal(((ushort)1, 301u, 10u, "name", "Influenza", "en", (uint?)null), (influenza.Lib, influenza.Id, influenza.MasterId, influenza.Field, influenza.Text, influenza.Lang, influenza.Popularity));
            var ru = NamesApi.GetNamesDictionaryListDB(NamesRequest("key", "ru", "name"), Server.Dev);
            // The Russian Paracetamol row, by contrast, carries a Popularity of 40.
            Assert.Equal(40u, Assert.Single(ru.Result[Paracetamol]).Popularity);
        }

        [Fact]
        public void GetVarcharDictionaryListDBKeepsEachRecordUnderItsOwnId()
        {
            var response = VarcharApi.GetVarcharDictionaryListDB(VarcharRequest("key"), Server.Dev);

            Assert.Null(response.Alert);
            // The keys are sorted before the check, so this fact does not depend on the order in
            // which records come back.
            Assert.Equal(new[] { Flu, Bronchitis, Paracetamol }, response.Result.Keys.OrderBy(x => x));
            Assert.Equal(new[] { ("icd10", "J11", (byte)1, (uint?)5), ("note", "сезонное", (byte)0, (uint?)null) },
                response.Result[Flu].Select(x => (x.Field, x.Value, x.Weight, x.SourceId)));
            // Bronchitis's single row has its own id 502, separate from its MasterId 11.
            Assert.Equal(((ushort)1, 502u, 11u, "J40"), response.Result[Bronchitis].Select(x => (x.Lib, x.Id, x.MasterId, x.Value)).Single());
            Assert.Equal("N02BE01", Assert.Single(response.Result[Paracetamol]).Value);
        }

        [Fact]
        public void AnEmptyKeyGetsTheServiceAlert()
        {
            var boolean = BooleanApi.GetBooleanDictionaryListDB(BooleanRequest(""), Server.Dev);
            var dictionary = NamesApi.GetNamesDictionary(NamesRequest("", "ru"), Server.Dev);
            var fields = NamesApi.GetNamesDictionaryFields(NamesRequest("", "ru"), Server.Dev);
            var list = NamesApi.GetNamesDictionaryListDB(NamesRequest("", "ru"), Server.Dev);
            var varchar = VarcharApi.GetVarcharDictionaryListDB(VarcharRequest(""), Server.Dev);

            // Pairs each Alert with its Result count so one loop can check all five reads.
            foreach (var (alert, count) in new[] { (boolean.Alert, boolean.Result.Count), (dictionary.Alert, dictionary.Result.Count), (fields.Alert, fields.Result.Count), (list.Alert, list.Result.Count), (varchar.Alert, varchar.Result.Count) })
            {
                Assert.Equal(("401", "Unauthorized", "Нет ключа доступа", "error"), (alert.Code, alert.Title, alert.Message, alert.Level));
                // Count is read directly on Result, so Result must be an empty dictionary, not
                // null.
                Assert.Equal(0, count);
            }
        }

        [Fact]
        public void ANullRequestGetsTheBadRequestAlert()
        {
            // Only the Boolean read is expected to add a message to its 400 alert. The other four
            // expect Message to be null.
            Assert.Equal(("400", "Bad Request", "Плохой, неверный запрос"), BadRequest(BooleanApi.GetBooleanDictionaryListDB(null, Server.Dev).Alert));
            Assert.All(new[]
            {
                NamesApi.GetNamesDictionary(null, Server.Dev).Alert,
                NamesApi.GetNamesDictionaryFields(null, Server.Dev).Alert,
                NamesApi.GetNamesDictionaryListDB(null, Server.Dev).Alert,
                VarcharApi.GetVarcharDictionaryListDB(null, Server.Dev).Alert
            }, alert => Assert.Equal(("400", "Bad Request", null), BadRequest(alert)));
        }

        [Fact]
        public void AServiceOutOfReachGivesTheBadRequestAlert()
        {
            // 99 names no member of Server, and every read made with it is expected to answer with
            // code 400.
            var unknown = (Server)99;
            Assert.All(new[]
            {
                BooleanApi.GetBooleanDictionaryListDB(BooleanRequest("key"), unknown).Alert,
                NamesApi.GetNamesDictionary(NamesRequest("key", "ru"), unknown).Alert,
                NamesApi.GetNamesDictionaryFields(NamesRequest("key", "ru"), unknown).Alert,
                NamesApi.GetNamesDictionaryListDB(NamesRequest("key", "ru"), unknown).Alert,
                VarcharApi.GetVarcharDictionaryListDB(VarcharRequest("key"), unknown).Alert
            }, alert => Assert.Equal("400", alert.Code));

            // Saves the URL the fixture set, so the finally block can put it back for later facts.
            var url = Environment.GetEnvironmentVariable("UMKB_URL");
            try
            {
                // Counts on nothing listening on loopback port 1, so the post reaches no service
                // and the read must still answer with 400.
                Environment.SetEnvironmentVariable("UMKB_URL", "http://127.0.0.1:1");
                Assert.Equal("400", VarcharApi.GetVarcharDictionaryListDB(VarcharRequest("key"), Server.Dev).Alert.Code);
            }
            finally
            {
                Environment.SetEnvironmentVariable("UMKB_URL", url);
            }
        }

        /// <summary>
        /// Picks out the three fields that the null-request fact compares.
        /// </summary>
        private static (string, string, string) BadRequest(Alert alert)
        {
            return (alert.Code, alert.Title, alert.Message);
        }
    }
}
