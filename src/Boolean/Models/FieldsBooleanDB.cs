/*
 * One boolean field of a record. Lib and MasterId name the record it belongs to, Id names the row
 * itself, and SourceId may be null.
 */
namespace SMModels.Boolean
{
    /// <summary>
    ///     Логическое значение поля записи
    /// </summary>
    public class FieldsBooleanDB
    {
        public ushort Lib { get; set; }
        public uint Id { get; set; }
        public uint MasterId { get; set; }
        public string Field { get; set; }
        public bool Value { get; set; }
        public byte Weight { get; set; }
        public uint? SourceId { get; set; }
    }
}
