namespace ElsaZa.Views.Goals
{
    /// <summary>
    /// The page that opened PortafolioFilterPage: 0 shows every product, 1 the completed ones,
    /// 2 the missing ones.
    /// </summary>
    public interface PortafolioFilterProtocol
    {
        void ApplyFilter(long id);
    }
}
