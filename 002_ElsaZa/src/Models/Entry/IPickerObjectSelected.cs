namespace ElsaZa.Models.Entry
{
    /// <summary>
    /// An option of a picker: the id that is kept when it is chosen and the text that is shown.
    /// </summary>
    public interface IPickerObjectSelected
    {
        long GetSelectedId();

        string GetDescription();
    }
}
