using Plugin.InputKit.Shared.Controls;

namespace ElsaZa.Controls
{
    /// <summary>
    /// Check box with its text, as the filter pages show it: InputKit's box at the size the form
    /// views use.
    /// </summary>
    public class CustomCheckBox : CheckBox
    {
        public CustomCheckBox()
        {
            Type = CheckType.Box;
            BoxSizeRequest = 20;
        }
    }
}
