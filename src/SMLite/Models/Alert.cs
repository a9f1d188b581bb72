/*
 * A message for the caller: a code, a title, text, a level and a Sticky flag.
 */
namespace SMLite.Models
{
    /// <summary>
    ///     Сообщение для вызывающего
    /// </summary>
    public class Alert
    {
        public string Code { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Level { get; set; }
        public bool Sticky { get; set; }

        /// <summary>
        /// Sets only Code, Title and Message, so Level stays null and Sticky stays false. Message
        /// is null unless it is given.
        /// </summary>
        public static Alert BadRequest(string message = null, string title = "Bad Request")
        {
            return new Alert
            {
                Code = "400",
                Title = title,
                Message = message
            };
        }
    }
}
