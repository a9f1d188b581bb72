/*
 * A names request body: the permit with its key, the combined ids as strings, the wanted fields,
 * the locale and a response type.
 */
using System.Collections.Generic;
using UMKBNeedStuff.DataContainer.Billing;

namespace UMKBNeedStuff.Requests.UMKB
{
    public class KeyLibIds
    {
        public Permit permit { get; set; }
        public List<string> longids { get; set; }
        public List<string> SelectField { get; set; }
        public string locale { get; set; }
        public ResponseTypeID responseTypeID { get; set; }
    }
}
