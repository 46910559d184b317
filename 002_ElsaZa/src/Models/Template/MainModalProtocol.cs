namespace ElsaZa.Models.Template
{
    /// <summary>
    /// What happens once the page's modal (MainModalView) has been closed.
    /// </summary>
    public interface MainModalProtocol
    {
        void ApplyAction();
    }
}
