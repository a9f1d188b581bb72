/*
 * Holds the access key carried in a request's permit.
 */
namespace UMKBNeedStuff.DataContainer.Billing
{
    public class Permit
    {
        public string key { get; set; }
    }
}
