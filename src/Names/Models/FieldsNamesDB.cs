/*
 * One names row: a field's text for a record in one language. MasterId names the record, and
 * Popularity may be null.
 */
namespace SMModels.Names
{
    /// <summary>
    ///     Строка таблицы имен
    /// </summary>
    public class FieldsNamesDB
    {
        public ushort Lib { get; set; }
        public uint Id { get; set; }
        public uint MasterId { get; set; }
        public string Field { get; set; }
        public string Text { get; set; }
        public string Lang { get; set; }
        public uint? Popularity { get; set; }
        public byte Weight { get; set; }
    }
}
