/*
 * The service's alert in its own lower-case names, field for field the same as Alert.
 */
namespace UMKBRequests.Models.API
{
    /// <summary>
    ///     Сообщение сервиса в ответе
    /// </summary>
    public class ApiAlert
    {
        public string code { get; set; }
        public string title { get; set; }
        public string message { get; set; }
        public string level { get; set; }
        public bool sticky { get; set; }
    }
}
