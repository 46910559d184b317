/*
 * Plain data holder pairing an image string with display text.
 */
namespace ElsaZa.Models.Main
{
    public class MenuOption
    {
        public string Image { get; set; }
        public string Text { get; set; }
    }
}
