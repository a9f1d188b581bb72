namespace SMApi.Config
{
    /// <summary>
    ///     Сервер базы знаний
    /// </summary>
    public enum Server
    {
        Dev,
        Prod
    }
}
