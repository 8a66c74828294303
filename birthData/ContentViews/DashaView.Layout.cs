/*
 * Builds the dasha view's whole interface in code: a toolbar of a title label, checkboxes, radio
 * buttons and previous, next and search image buttons sits above a grid that scrolls both ways.
 * The grid has a header row and nine data rows. Each cell label gets its own tap recognizer, wired
 * to one handler per column.
 */
using System;
using System.Resources;

using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
    public partial class DashaView : ContentView
    {
        private Label tb;
        private StackLayout FeatureStack;
        private CheckBox chkboxsign;
        private CheckBox chkboxSPS;
        private RadioButton rbtnSPS;
        private RadioButton rbtnKP;
        private ImageButton btnPrevious;
        private ImageButton btnNext;
        /// <summary>
        /// The grid has six columns: four 70-wide period columns, an auto-width column and a
        /// 100-wide date column. Row 0 is 35 high.
        /// </summary>
        private Grid mainGrid;
        private ColumnDefinition colAD;
        private ColumnDefinition colPD;
        private ColumnDefinition colSD;
        private Label lblHMD;
        private Label lblHAD;
        private Label lblHPD;
        private Label lblHSD;
        /// <summary>
        /// Row N holds stakMDN, and its label gets ClassId N−1. For example, lblMD3 is in row 3
        /// with ClassId "2".
        /// </summary>
        private StackLayout stakMD1, stakMD2, stakMD3, stakMD4, stakMD5, stakMD6, stakMD7, stakMD8, stakMD9;
        private Label lblMD1, lblMD2, lblMD3, lblMD4, lblMD5, lblMD6, lblMD7, lblMD8, lblMD9;
        private StackLayout stakAD1, stakAD2, stakAD3, stakAD4, stakAD5, stakAD6, stakAD7, stakAD8, stakAD9;
        private Label lblAD1, lblAD2, lblAD3, lblAD4, lblAD5, lblAD6, lblAD7, lblAD8, lblAD9;
        private StackLayout stakPD1, stakPD2, stakPD3, stakPD4, stakPD5, stakPD6, stakPD7, stakPD8, stakPD9;
        private Label lblPD1, lblPD2, lblPD3, lblPD4, lblPD5, lblPD6, lblPD7, lblPD8, lblPD9;
        /// <summary>
        /// MakeCell skips a null ClassId, so these labels keep the default.
        /// </summary>
        private StackLayout stakSD1, stakSD2, stakSD3, stakSD4, stakSD5, stakSD6, stakSD7, stakSD8, stakSD9;
        private Label lblSD1, lblSD2, lblSD3, lblSD4, lblSD5, lblSD6, lblSD7, lblSD8, lblSD9;
        /// <summary>
        /// Each start and end pair stacks in column 5, and a −5 top margin pulls the end label up.
        /// </summary>
        private Label lblStart1, lblStart2, lblStart3, lblStart4, lblStart5, lblStart6, lblStart7, lblStart8, lblStart9;
        private Label lblEnd1, lblEnd2, lblEnd3, lblEnd4, lblEnd5, lblEnd6, lblEnd7, lblEnd8, lblEnd9;

        /// <summary>
        /// Every field is created here, so this must run before any handler reads one.
        /// </summary>
        private void InitializeComponent()
        {
            // Toolbar: title, feature switches and navigation
            tb = new Label { Margin = new Thickness(10, 0, 0, 0) };

            chkboxsign = new CheckBox { VerticalOptions = LayoutOptions.Center, Margin = new Thickness(5, 0, 0, 0) };
            chkboxsign.CheckedChanged += chkboxsign_CheckedChanged;

            chkboxSPS = new CheckBox { VerticalOptions = LayoutOptions.Center, Margin = new Thickness(5, 0, 0, 0) };
            chkboxSPS.CheckedChanged += chkboxSPS_CheckedChanged;

            rbtnSPS = new RadioButton { VerticalOptions = LayoutOptions.Center, IsChecked = true };
            rbtnSPS.CheckedChanged += rbtnSPS_Checked;

            rbtnKP = new RadioButton { VerticalOptions = LayoutOptions.Center, Margin = new Thickness(5, 0, 0, 0) };
            rbtnKP.CheckedChanged += rbtnKP_Checked;

            FeatureStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                Children =
                {
                    chkboxsign,
                    new Label { Text = "Sig", VerticalOptions = LayoutOptions.CenterAndExpand },
                    chkboxSPS,
                    rbtnSPS,
                    new Label { Text = "SPS", VerticalOptions = LayoutOptions.CenterAndExpand },
                    rbtnKP,
                    new Label { Text = "KP", VerticalOptions = LayoutOptions.CenterAndExpand }
                }
            };

            btnPrevious = new ImageButton
            {
                Source = ImageSource.FromFile("left.png"),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 20,
                HeightRequest = 20,
                BackgroundColor = Color.Transparent
            };
            btnPrevious.Clicked += btnPrevious_Clicked;

            btnNext = new ImageButton
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(0),
                Source = ImageSource.FromFile("right.png"),
                WidthRequest = 20,
                HeightRequest = 20,
                BackgroundColor = Color.Transparent
            };
            btnNext.Clicked += btnNext_Click;

            var btnSearch = new ImageButton
            {
                Source = ImageSource.FromFile("searchicon.png"),
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 2, 5, 0),
                BackgroundColor = Color.Transparent
            };
            btnSearch.Clicked += search_Clicked;

            var toolbar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 30,
                Children = { tb, FeatureStack, btnPrevious, btnNext, btnSearch }
            };

            // Period table
            mainGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };

            colAD = new ColumnDefinition { Width = new GridLength(70) };
            colPD = new ColumnDefinition { Width = new GridLength(70) };
            colSD = new ColumnDefinition { Width = new GridLength(70) };
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            mainGrid.ColumnDefinitions.Add(colAD);
            mainGrid.ColumnDefinitions.Add(colPD);
            mainGrid.ColumnDefinitions.Add(colSD);
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            for (int row = 1; row < 10; row++)
                mainGrid.RowDefinitions.Add(new RowDefinition());

            var verticalLine = new BoxView
            {
                Color = Color.Black,
                WidthRequest = 0.5,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(verticalLine, 5);
            Grid.SetRowSpan(verticalLine, 10);
            mainGrid.Children.Add(verticalLine);

            for (int row = 0; row < 10; row++)
            {
                var horizontalLine = new BoxView
                {
                    Color = Color.Black,
                    HeightRequest = 0.5,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetRow(horizontalLine, row);
                Grid.SetColumnSpan(horizontalLine, 6);
                mainGrid.Children.Add(horizontalLine);
            }

            Label MakeHeader(string text, int column, string classId, EventHandler tapped)
            {
                var header = new Label
                {
                    Text = text,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = Color.Blue,
                    FontSize = 14,
                    VerticalTextAlignment = TextAlignment.Center,
                    ClassId = classId
                };
                Grid.SetColumn(header, column);
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                header.GestureRecognizers.Add(tap);
                mainGrid.Children.Add(header);
                return header;
            }

            lblHMD = MakeHeader("MD", 0, "0", md_Tapped);
            lblHAD = MakeHeader("AD", 1, "1", ad_tapped);
            lblHPD = MakeHeader("PD", 2, "2", Pd_tapped);
            lblHSD = MakeHeader("SD", 3, "3", Sd_tapped);

            var blankHeader = new Label { Text = "", HorizontalOptions = LayoutOptions.Center, FontSize = 14 };
            Grid.SetColumn(blankHeader, 4);
            mainGrid.Children.Add(blankHeader);

            var dateHeader = new StackLayout
            {
                Margin = new Thickness(5, 0, 0, 0),
                Children =
                {
                    new Label { Text = "Starting", HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 14 },
                    new Label { Text = "Ending", HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 14, Margin = new Thickness(0, -5, 0, 0) }
                }
            };
            Grid.SetColumn(dateHeader, 5);
            mainGrid.Children.Add(dateHeader);

            StackLayout MakeCell(int row, int column, string classId, EventHandler tapped, out Label label)
            {
                label = new Label();
                if (classId != null)
                    label.ClassId = classId;
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                label.GestureRecognizers.Add(tap);
                var stack = new StackLayout { Children = { label } };
                Grid.SetRow(stack, row);
                Grid.SetColumn(stack, column);
                mainGrid.Children.Add(stack);
                return stack;
            }

            stakMD1 = MakeCell(1, 0, "0", MahaDasha_Tapped, out lblMD1);
            stakMD2 = MakeCell(2, 0, "1", MahaDasha_Tapped, out lblMD2);
            stakMD3 = MakeCell(3, 0, "2", MahaDasha_Tapped, out lblMD3);
            stakMD4 = MakeCell(4, 0, "3", MahaDasha_Tapped, out lblMD4);
            stakMD5 = MakeCell(5, 0, "4", MahaDasha_Tapped, out lblMD5);
            stakMD6 = MakeCell(6, 0, "5", MahaDasha_Tapped, out lblMD6);
            stakMD7 = MakeCell(7, 0, "6", MahaDasha_Tapped, out lblMD7);
            stakMD8 = MakeCell(8, 0, "7", MahaDasha_Tapped, out lblMD8);
            stakMD9 = MakeCell(9, 0, "8", MahaDasha_Tapped, out lblMD9);

            stakAD1 = MakeCell(1, 1, "0", AntarDasha_Tapped, out lblAD1);
            stakAD2 = MakeCell(2, 1, "1", AntarDasha_Tapped, out lblAD2);
            stakAD3 = MakeCell(3, 1, "2", AntarDasha_Tapped, out lblAD3);
            stakAD4 = MakeCell(4, 1, "3", AntarDasha_Tapped, out lblAD4);
            stakAD5 = MakeCell(5, 1, "4", AntarDasha_Tapped, out lblAD5);
            stakAD6 = MakeCell(6, 1, "5", AntarDasha_Tapped, out lblAD6);
            stakAD7 = MakeCell(7, 1, "6", AntarDasha_Tapped, out lblAD7);
            stakAD8 = MakeCell(8, 1, "7", AntarDasha_Tapped, out lblAD8);
            stakAD9 = MakeCell(9, 1, "8", AntarDasha_Tapped, out lblAD9);

            stakPD1 = MakeCell(1, 2, "0", PrytAntarDasha_Tapped, out lblPD1);
            stakPD2 = MakeCell(2, 2, "1", PrytAntarDasha_Tapped, out lblPD2);
            stakPD3 = MakeCell(3, 2, "2", PrytAntarDasha_Tapped, out lblPD3);
            stakPD4 = MakeCell(4, 2, "3", PrytAntarDasha_Tapped, out lblPD4);
            stakPD5 = MakeCell(5, 2, "4", PrytAntarDasha_Tapped, out lblPD5);
            stakPD6 = MakeCell(6, 2, "5", PrytAntarDasha_Tapped, out lblPD6);
            stakPD7 = MakeCell(7, 2, "6", PrytAntarDasha_Tapped, out lblPD7);
            stakPD8 = MakeCell(8, 2, "7", PrytAntarDasha_Tapped, out lblPD8);
            stakPD9 = MakeCell(9, 2, "8", PrytAntarDasha_Tapped, out lblPD9);

            stakSD1 = MakeCell(1, 3, null, SookshamDasha_Tapped, out lblSD1);
            stakSD2 = MakeCell(2, 3, null, SookshamDasha_Tapped, out lblSD2);
            stakSD3 = MakeCell(3, 3, null, SookshamDasha_Tapped, out lblSD3);
            stakSD4 = MakeCell(4, 3, null, SookshamDasha_Tapped, out lblSD4);
            stakSD5 = MakeCell(5, 3, null, SookshamDasha_Tapped, out lblSD5);
            stakSD6 = MakeCell(6, 3, null, SookshamDasha_Tapped, out lblSD6);
            stakSD7 = MakeCell(7, 3, null, SookshamDasha_Tapped, out lblSD7);
            stakSD8 = MakeCell(8, 3, null, SookshamDasha_Tapped, out lblSD8);
            stakSD9 = MakeCell(9, 3, null, SookshamDasha_Tapped, out lblSD9);

            void MakeDateCell(int row, out Label start, out Label end)
            {
                start = new Label();
                end = new Label { Margin = new Thickness(0, -5, 0, 0) };
                var stack = new StackLayout { Children = { start, end } };
                Grid.SetRow(stack, row);
                Grid.SetColumn(stack, 5);
                mainGrid.Children.Add(stack);
            }

            MakeDateCell(1, out lblStart1, out lblEnd1);
            MakeDateCell(2, out lblStart2, out lblEnd2);
            MakeDateCell(3, out lblStart3, out lblEnd3);
            MakeDateCell(4, out lblStart4, out lblEnd4);
            MakeDateCell(5, out lblStart5, out lblEnd5);
            MakeDateCell(6, out lblStart6, out lblEnd6);
            MakeDateCell(7, out lblStart7, out lblEnd7);
            MakeDateCell(8, out lblStart8, out lblEnd8);
            MakeDateCell(9, out lblStart9, out lblEnd9);

            var scroller = new ScrollView
            {
                Orientation = ScrollOrientation.Both,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = mainGrid
            };

            var body = new StackLayout { Children = { toolbar, scroller } };

            Content = new Frame
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = body
            };
        }
    }
}
