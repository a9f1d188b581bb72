/*
 * A service names row. Its ids come as long and its popularity as a string, unlike the uint fields
 * of FieldsNamesDB.
 */
namespace UMKBRequests.Models.API.Semantic
{
    public class fieldsNames
    {
        public ushort lib { get; set; }
        public long id { get; set; }
        public long master_id { get; set; }
        public string field { get; set; }
        public string text { get; set; }
        public string lang { get; set; }
        public string popularity { get; set; }
        public byte weight { get; set; }
    }
}
