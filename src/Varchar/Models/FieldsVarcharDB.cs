/*
 * One text field of a record. MasterId names the record and Id the row; SourceId may be null, and
 * Weight is a byte.
 */
namespace SMModels.Varchar
{
    /// <summary>
    ///     Текстовое значение поля записи
    /// </summary>
    public class FieldsVarcharDB
    {
        public ushort Lib { get; set; }
        public uint Id { get; set; }
        public uint MasterId { get; set; }
        public string Field { get; set; }
        public string Value { get; set; }
        public byte Weight { get; set; }
        public uint? SourceId { get; set; }
    }
}
