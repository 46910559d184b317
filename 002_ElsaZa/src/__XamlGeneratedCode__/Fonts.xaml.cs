/*
 * Builds a resource dictionary of named Label styles, each pairing a font size, text colour and
 * font family, for lookup by key.
 */
using Xamarin.Forms;
[assembly: global::Xamarin.Forms.Xaml.XamlResourceId("ElsaZa.Resources.Fonts.xaml", "Resources/Fonts.xaml", typeof(global::__XamlGeneratedCode__.__Type5dc41955551b4cfaac52187a7350da0e))]

namespace __XamlGeneratedCode__
{
	public partial class __Type5dc41955551b4cfaac52187a7350da0e : Xamarin.Forms.ResourceDictionary
	{
		/// <summary>
		/// Created once per type and shared by every style below.
		/// </summary>
		private static readonly Color DarkRed = Color.FromHex("#260406");
		private static readonly Color DarkGray = Color.FromHex("#2A2A2A");
		private static readonly Color Red = Color.FromHex("#F10C1A");
		private static readonly Color MidGray = Color.FromHex("#666666");

		public __Type5dc41955551b4cfaac52187a7350da0e()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Keys must stay distinct, because ResourceDictionary.Add throws on a duplicate key.
		/// </summary>
		private void InitializeComponent()
		{
			Add("Heading", CreateLabelStyle(24, DarkRed, "LatoBold"));
			Add("Heading2", CreateLabelStyle(22, DarkGray, "LatoBold"));
			Add("Heading2Classic", CreateLabelStyle(22, Red, "LatoBold"));
			Add("Heading3", CreateLabelStyle(20, DarkGray, "LatoBold"));
			Add("Heading4", CreateLabelStyle(18, DarkRed, "LatoBold"));
			Add("HeadingMenu", CreateLabelStyle(20, DarkGray, "LatoBold"));
			Add("ParagraphBold", CreateLabelStyle(20, DarkGray, "LatoBold"));
			Add("Paragraph", CreateLabelStyle(20, DarkGray, "LatoRegular"));
			Add("ParagraphBold1", CreateLabelStyle(18, DarkRed, "LatoBold"));
			Add("Paragraph1", CreateLabelStyle(18, DarkGray, "LatoRegular"));
			Add("Paragraph1Classic", CreateLabelStyle(18, Red, "LatoRegular"));
			Add("ParagraphBold1Classic", CreateLabelStyle(18, Red, "LatoBold"));
			Add("ParagraphBold2", CreateLabelStyle(16, DarkRed, "LatoBold"));
			Add("Paragraph2", CreateLabelStyle(16, DarkRed, "LatoRegular"));
			Add("Paragraph2Classic", CreateLabelStyle(16, Red, "LatoRegular"));
			Add("ParagraphBold2Classic", CreateLabelStyle(16, Red, "LatoBold"));
			Add("ParagraphBold3", CreateLabelStyle(14, DarkGray, "LatoBold"));
			Add("Paragraph3", CreateLabelStyle(14, DarkRed, "LatoRegular"));
			Add("ParagraphBold3Classic", CreateLabelStyle(14, Red, "LatoBold"));
			Add("ParagraphBold4", CreateLabelStyle(13, DarkGray, "LatoBold"));
			Add("Paragraph4", CreateLabelStyle(13, DarkGray, "LatoRegular"));
			Add("Paragraph4Classic", CreateLabelStyle(13, Red, "LatoRegular"));
			Add("Paragraph5", CreateLabelStyle(12, DarkRed, "LatoRegular"));
			Add("Paragraph6", CreateLabelStyle(10, DarkRed, "LatoRegular"));
			Add("Paragraph6Classic", CreateLabelStyle(10, Red, "LatoRegular"));
			Add("ParagraphBold5", CreateLabelStyle(12, DarkRed, "LatoBold"));
			Add("ParagraphWhite", CreateLabelStyle(21, DarkGray, "LatoRegular"));
			Add("ParagraphBoldWhite", CreateLabelStyle(32, Color.White, "LatoBold"));
			Add("Paragraph1White", CreateLabelStyle(18, Color.White, "LatoRegular"));
			Add("ParagraphBold1White", CreateLabelStyle(18, Color.White, "LatoBold"));
			Add("Paragraph2White", CreateLabelStyle(16, Color.White, "LatoRegular"));
			Add("ParagraphBold2White", CreateLabelStyle(16, DarkGray, "LatoBold"));
			Add("Paragraph3White", CreateLabelStyle(14, DarkGray, "LatoRegular"));
			Add("ParagraphBold3White", CreateLabelStyle(14, Color.White, "LatoBold"));
			Add("Paragraph4White", CreateLabelStyle(13, DarkGray, "LatoRegular"));
			Add("ParagraphBold4White", CreateLabelStyle(13, DarkGray, "LatoBold"));
			Add("ParagraphBold5Classic", CreateLabelStyle(12, Red, "LatoBold"));
			Add("LabelField1", CreateLabelStyle(15, MidGray, "LatoRegular"));
			Add("LabelValue1", CreateLabelStyle(15, MidGray, "LatoBold"));
			Add("LabelFieldWhite1", CreateLabelStyle(13, new Color(1d, 1d, 1d, 1d), "LatoRegular"));
			Add("LabelValueWhite1", CreateLabelStyle(13, new Color(1d, 1d, 1d, 1d), "LatoBold"));

			var labelButton = new Style(typeof(Label));
			labelButton.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
			labelButton.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "LatoRegular" });
			labelButton.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
			labelButton.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
			labelButton.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = DarkRed });
			Add("LabelButton", labelButton);
		}

		/// <summary>
		/// Each call returns a new Style, so no two keys share an instance; integer sizes widen to
		/// double, the type FontSizeProperty expects.
		/// </summary>
		private static Style CreateLabelStyle(double fontSize, Color textColor, string fontFamily)
		{
			var style = new Style(typeof(Label));
			style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
			style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = textColor });
			style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = fontFamily });
			return style;
		}
	}
}
