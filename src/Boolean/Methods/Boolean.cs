/*
 * Fetches boolean field values from a remote service for every filter in a request and groups them
 * by parent id. For each filter it posts JSON holding the request key, the lib/id pairs split from
 * the filter's ids and the selected field. It then checks the reply's first alert. An empty reply,
 * a missing alert or a code other than "200" ends the whole call with only an alert, so values
 * gathered for earlier filters are dropped. Successful values accumulate in one dictionary shared
 * across filters.
 */
using Newtonsoft.Json;
using SMApi.Config;
using SMLite.Models;
using SMModels.Boolean;
using SMModels.Boolean.Requests;
using SMModels.Boolean.Responses;
using SMUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using UMKBRequests.Models.API;
using UMKBRequests.Models.API.Codes;
using UMKBRequests.Models.API.Satellite;

namespace SMApi.Boolean.Methods
{
	public class Boolean
	{
		/// <summary>
		/// Maps the server to the service address; any server other than Dev or Prod yields an
		/// empty string.
		/// </summary>
		static string GetUriGetBooleanList(Server server)
		{

			switch (server)
			{
				case Server.Dev:
					return "https://csdev.medservice.example/api/umkb/GetBooleanList";
				case Server.Prod:
					return "https://cs.medservice.example/api/umkb/GetBooleanList";
				default:
					return "";
			}
		}

		public static ResponseBooleanDictionaryListDB GetBooleanDictionaryListDB(RequestBoolean request, Server server)
		{
			if (request == null)
				return new ResponseBooleanDictionaryListDB { Alert = Alert.BadRequest("Плохой, неверный запрос", "Bad Request") };
			var result = new ResponseBooleanDictionaryListDB();

			foreach (var filter in request.Filter)
			{

				// Each combined ulong id is split by LibId into its lib and id parts, so the
				// service receives them separately.
				var answer = WebUtility.Post(GetUriGetBooleanList(server), JsonConvert.SerializeObject(new RequestSatellite { permit = new Permit { key = request.Key }, libids = filter.UlongIds.Select(x => new Libids { lib = LibId.ExtractLibFromULongId(x), id = LibId.ExtractIdFromULongId(x) }).ToList(), SelectField = filter.Field }), "application/json");

				if (String.IsNullOrEmpty(answer.Answer))
					return new ResponseBooleanDictionaryListDB { Alert = Alert.BadRequest("Плохой, неверный запрос", "Bad Request") };
					
				var response = JsonConvert.DeserializeObject<ResponseBoolean>(answer.Answer);

				// Only the first alert is read: a reply with none is a bad request, and any code other
				// than "200" ends the call with the service's own alert.
				var alert = response.alerts.FirstOrDefault();
				if (alert == null)
					return new ResponseBooleanDictionaryListDB { Alert = Alert.BadRequest("Плохой, неверный запрос", "Bad Request") };
				if (alert.code != "200")
					return new ResponseBooleanDictionaryListDB { Alert = new Alert { Code = alert.code, Title = alert.title, Message = alert.message, Level = alert.level, Sticky = alert.sticky } };

				List<FieldsBooleanDB> fieldsBoolean;
				// These hold the current item's parent only, and are overwritten on every
				// iteration.
				ushort lib = 0;
				uint masterId = 0;
				// Each value is filed under its own lib and master_id, and values that share a parent,
				// within a reply or across filters, are appended to one list.
				foreach (var br in response.result)
				{
					foreach (var boolean in br)
					{

						lib = boolean.lib;
						masterId = (uint)boolean.master_id;
						// The key is rebuilt from lib and master_id, so values from different
						// filters with the same parent meet under one key.
						if (!result.Result.TryGetValue(LibId.GetULongId(lib, masterId), out fieldsBoolean))
							result.Result.Add(LibId.GetULongId(lib, masterId), fieldsBoolean = new List<FieldsBooleanDB>());

						fieldsBoolean.Add(new FieldsBooleanDB
						{
							Lib = boolean.lib,
							Id = (uint)boolean.id,
							MasterId = (uint)boolean.master_id,
							Field = boolean.field,
							Value = (bool)boolean.value,
							Weight = (byte)boolean.weight,
							SourceId = (uint?)boolean.source_id

						});
					}
				}
			}

			// Reached only when every filter's reply succeeded.
			return result;
		}
	}
}
