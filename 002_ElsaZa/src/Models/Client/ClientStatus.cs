namespace ElsaZa.Models.Client
{
    /// <summary>
    /// Status of a client as the back end gives it (the values the client search filters by).
    /// </summary>
    public enum ClientStatus : short
    {
        Inactive = 0,
        Active = 1
    }
}
