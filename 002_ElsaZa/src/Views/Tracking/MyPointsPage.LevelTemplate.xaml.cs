/*
 * Builds in code the item template for a list of levels: each item becomes a 300-wide two-column
 * grid with the level name and its dollar-to-points rate on top and a rounded colored bar with the
 * point total below. All shown values and colors come from bindings to the item's Name,
 * Equivalent, Points and Color.
 */
using FormsControls.Base;
using ElsaZa.Controls;
using ElsaZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Tracking
{
    public partial class MyPointsPage : ContentPage, IAnimationPage
    {
        private DataTemplate CreateLevelTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 300,
                    Margin = new Thickness(0, 10)
                };
                // Row 0 fits the label text, row 1 is a fixed 10-unit gap and row 2 holds the
                // 40-unit points bar; the equal star columns split the 300 width into 150 each.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = 10 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 40 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var nameLabel = new Label
                {
                    Style = FindStyle("Heading3")
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.SetBinding(Label.TextColorProperty, "Color");
                grid.Children.Add(nameLabel);

                var equivalentLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    Style = FindStyle("Heading3")
                };
                Grid.SetColumn(equivalentLabel, 1);
                // An Equivalent of 2.5 renders as "$1 = 2.5pts" and 12 as "$1 = 12.0pts".
                equivalentLabel.SetBinding(Label.TextProperty, "Equivalent", stringFormat: "$1 = {0:##0.0}pts");
                equivalentLabel.SetBinding(Label.TextColorProperty, "Color");
                grid.Children.Add(equivalentLabel);

                var pointsLabel = new Label
                {
                    TextColor = Color.White,
                    Style = FindStyle("Heading3"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A Points value of 12345 shows as "12,345 pts" (group separator per current
                // culture); 0 shows "0 pts".
                pointsLabel.SetBinding(Label.TextProperty, "Points", stringFormat: "{0:#,##0} pts");

                var pointsFrame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 10,
                    Padding = new Thickness(0),
                    Content = pointsLabel
                };
                // Spanning both columns in the last row stretches the colored bar under both top
                // labels.
                Grid.SetRow(pointsFrame, 2);
                Grid.SetColumnSpan(pointsFrame, 2);
                pointsFrame.SetBinding(VisualElement.BackgroundColorProperty, "Color");
                grid.Children.Add(pointsFrame);

                return grid;
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources are checked before application resources; a missing key or a
            // non-Style value returns null.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
