namespace SMUtility
{
    /// <summary>
    ///     Ответ на POST: тело ответа, или null, когда адрес недоступен
    /// </summary>
    public class WebAnswer
    {
        public string Answer { get; set; }
    }
}
