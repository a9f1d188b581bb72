/*
 * A boolean row as the service sends it: long ids, a value that may be null and an int weight, all
 * wider than in FieldsBooleanDB.
 */
namespace UMKBRequests.Models.API.Satellite
{
    public class fieldsBoolean
    {
        public ushort lib { get; set; }
        public long id { get; set; }
        public long master_id { get; set; }
        public string field { get; set; }
        public bool? value { get; set; }
        public int weight { get; set; }
        public long? source_id { get; set; }
    }
}
