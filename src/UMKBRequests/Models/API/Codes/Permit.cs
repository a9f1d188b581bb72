/*
 * Holds the access key carried in a satellite request's permit.
 */
namespace UMKBRequests.Models.API.Codes
{
    public class Permit
    {
        public string key { get; set; }
    }
}
