/*
 * Packs a library number and a record id into one ulong and splits them back out. For example, lib
 * 1 and id 10 give 2^32 + 10 = 4294967306, and ParseULongId turns that back into (1, 10).
 */
namespace SMLite.Models
{
    /// <summary>
    ///     Составной идентификатор: номер библиотеки в старших 16 битах над 32-битным id записи
    /// </summary>
    public static class LibId
    {
        public static ulong GetULongId(ushort lib, uint id)
        {
            return ((ulong)lib << 32) | id;
        }

        public static ushort ExtractLibFromULongId(ulong ulongId)
        {
            // The cast keeps only bits 32 to 47, and GetULongId never sets any bit above them.
            return (ushort)(ulongId >> 32);
        }

        public static uint ExtractIdFromULongId(ulong ulongId)
        {
            return (uint)ulongId;
        }

        public static (ushort lib, uint id) ParseULongId(ulong ulongId)
        {
            return (ExtractLibFromULongId(ulongId), ExtractIdFromULongId(ulongId));
        }
    }
}
