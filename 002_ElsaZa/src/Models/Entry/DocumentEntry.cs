/*
 * Form field with no behaviour beyond what BaseEntry provides.
 */
namespace ElsaZa.Models.Entry
{
    public class DocumentEntry : BaseEntry
    {
     
    }
}
