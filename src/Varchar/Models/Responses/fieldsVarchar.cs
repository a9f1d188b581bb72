/*
 * A service varchar row with no library of its own. Its weight and source id come as strings, and
 * its ids as long.
 */
namespace SMModels.Varchar.Responses
{
    public class fieldsVarchar
    {
        public long id { get; set; }
        public long master_id { get; set; }
        public string field { get; set; }
        public string value { get; set; }
        public string weight { get; set; }
        public string source_id { get; set; }
    }
}
