/*
 * Satellite request body: the permit with its key, the records as separate library and id pairs,
 * and the wanted fields.
 */
using System.Collections.Generic;
using UMKBRequests.Models.API.Codes;

namespace UMKBRequests.Models.API.Satellite
{
    public class RequestSatellite
    {
        public Permit permit { get; set; }
        public List<Libids> libids { get; set; }
        public List<string> SelectField { get; set; }
    }
}
