/*
 * A record named by its library and id as two separate numbers, not combined.
 */
namespace UMKBRequests.Models.API.Codes
{
    public class Libids
    {
        public ushort lib { get; set; }
        public uint id { get; set; }
    }
}
