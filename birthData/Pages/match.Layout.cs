/*
 * Builds the match-making page's whole visual tree in code, using no XAML. It creates two matching
 * input panels, one for each person, with name, gender, date parts, birth time, place,
 * coordinates, a place search and New/Open/Save tools. Below them sits a submit button, and six
 * hidden date, month and year pickers lie over the form. The fields it assigns are how event
 * handlers reach the controls, so InitializeComponent must run before any of them is read.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    public partial class match : ContentPage
    {


        #region Submit

        #endregion


        #region DateMalePart









        #endregion

        #region DateFemalePart









        #endregion
        #region Search place


        #endregion

      
        #region Page to Page navigation 




        #endregion
        #region New and Open Button Tapped event












        #endregion

        #region Layout

        /// <summary>
        /// Each of these stays null until InitializeComponent assigns it. The Male/Female suffixes
        /// and the 1/2 digits mark the first and second panel, not the gender chosen on the radios.
        /// </summary>
        private StackLayout stkTitle;
        private Grid mainGrid;
        private Entry EntMName;
        private RadioButton rbtnMale1;
        private Label lblMale1;
        private RadioButton rbtnFemale1;
        private Label lblFemale1;
        private Button btnDateMale;
        private Button btnMonthMale;
        private Button btnyearMale;
        private TimePicker Mtime;
        private Entry EntMPlace;
        private Entry entLattMale;
        private Entry entLongMale;
        private Entry entTimezoneMale;
        private Button btnSearchPlaceMale;
        private Label lblNew1;
        private Label lblOpen1;
        private Label lblSave1;
        private Entry EntFName;
        private RadioButton rbtnMale2;
        private Label lblMale2;
        private RadioButton rbtnFemale2;
        private Label lblFemale2;
        private Button btnDateFemale;
        private Button btnMonthFemale;
        private Button btnyearFemale;
        private TimePicker Ftime;
        private Entry EntFPlace;
        private Entry entLattFemale;
        private Entry entLongFemale;
        private Entry entTimezoneFemale;
        private Button btnSearchPlaceFemale;
        private Label lblNew2;
        private Label lblOpen2;
        private Label lblSave2;
        /// <summary>
        /// These overlays start with IsVisible false, so they take no part in the layout shown
        /// until code makes one visible.
        /// </summary>
        private birthData.DateTimePicker.Date dateviewMale;
        private birthData.DateTimePicker.Month MonthviewMale;
        private birthData.DateTimePicker.Year yearviewMale;
        private birthData.DateTimePicker.Date dateviewFemale;
        private birthData.DateTimePicker.Month MonthviewFemale;
        private birthData.DateTimePicker.Year yearviewFemale;

        /// <summary>
        /// Works in a fixed order: page styles, title bar, first panel, second panel, form stack,
        /// picker overlays, then the root grid. The grid has no row or column definitions, so all
        /// its children share one cell and later children draw on top. That is why the six pickers
        /// are added after the ScrollView: a visible picker covers the form. Content is set last,
        /// so the page shows nothing until the whole tree is built.
        /// </summary>
        private void InitializeComponent()
        {
            //page resources
            Style gapStyle = new Style(typeof(Label));
            gapStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 10) });
            Style gapGridStyle = new Style(typeof(Grid));
            gapGridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 10) });
            Style submitStyle = new Style(typeof(Button));
            submitStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#0194f4") });
            submitStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Button)) });
            submitStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            submitStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.White });
            submitStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 15, 0, 10) });
            submitStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 40 });
            this.Resources = new ResourceDictionary();
            this.Resources.Add("gap", gapStyle);
            this.Resources.Add("gapgrid", gapGridStyle);
            this.Resources.Add("btnSubmit", submitStyle);

            this.Title = "Match Making";
            this.Appearing += ContentPage_Appearing;

            //title bar
            TapGestureRecognizer homeTap = new TapGestureRecognizer();
            homeTap.Tapped += imgHome_Tapped;
            Image imgHome = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                Source = "home_White.png",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 10, 0)
            };
            imgHome.GestureRecognizers.Add(homeTap);
            stkTitle = new StackLayout { Orientation = StackOrientation.Horizontal };
            stkTitle.Children.Add(new Label
            {
                Text = "Match Making",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Subtitle, typeof(Label))
            });
            stkTitle.Children.Add(imgHome);
            NavigationPage.SetTitleView(this, stkTitle);

            //first person
            EntMName = CreateNameEntry(gapStyle);
            rbtnMale1 = CreateGenderRadio("gennder1");
            rbtnMale1.IsChecked = true;
            lblMale1 = CreateGenderLabel("Male");
            rbtnFemale1 = CreateGenderRadio("gennder1");
            rbtnFemale1.Margin = new Thickness(0, 0, 0, 0);
            lblFemale1 = CreateGenderLabel("Female");
            StackLayout nameStackMale = new StackLayout { Orientation = StackOrientation.Horizontal };
            nameStackMale.Children.Add(EntMName);
            nameStackMale.Children.Add(rbtnMale1);
            nameStackMale.Children.Add(lblMale1);
            nameStackMale.Children.Add(rbtnFemale1);
            nameStackMale.Children.Add(lblFemale1);

            btnDateMale = CreateDatePartButton("Date", btnDate_ClickedMale);
            btnMonthMale = CreateDatePartButton("Month", btnMonth_ClickedMale);
            btnyearMale = CreateDatePartButton("Year", btnyear_ClickedMale);
            StackLayout dayPartMale = CreateDatePart("Date", btnDateMale);
            dayPartMale.HorizontalOptions = LayoutOptions.Center;
            dayPartMale.WidthRequest = 50;
            StackLayout monthPartMale = CreateDatePart("Month", btnMonthMale);
            monthPartMale.HorizontalOptions = LayoutOptions.Center;
            monthPartMale.WidthRequest = 50;
            StackLayout yearPartMale = CreateDatePart("Year", btnyearMale);
            yearPartMale.HorizontalOptions = LayoutOptions.Center;
            yearPartMale.WidthRequest = 80;
            Mtime = new TimePicker { HorizontalOptions = LayoutOptions.FillAndExpand };
            StackLayout birthStackMale = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            birthStackMale.Children.Add(dayPartMale);
            birthStackMale.Children.Add(monthPartMale);
            birthStackMale.Children.Add(yearPartMale);
            birthStackMale.Children.Add(Mtime);

            EntMPlace = new Entry { Placeholder = "Place", Text = "Delhi, India" };
            entLattMale = CreateCoordinateEntry("28.40N", "Lattitude");
            entLongMale = CreateCoordinateEntry("77.13E", "Longitude");
            entTimezoneMale = CreateCoordinateEntry("5.30", "Timezone");
            StackLayout coordinatesMale = new StackLayout { Orientation = StackOrientation.Horizontal };
            coordinatesMale.Children.Add(entLattMale);
            coordinatesMale.Children.Add(entLongMale);
            coordinatesMale.Children.Add(entTimezoneMale);

            btnSearchPlaceMale = CreateSearchButton(btnSearchPlaceMale_Clicked);

            lblNew1 = CreateToolLabel("New");
            lblOpen1 = CreateToolLabel("Open");
            lblSave1 = CreateToolLabel("Save");
            StackLayout toolsMale = CreateToolBar();
            toolsMale.Children.Add(CreateToolItem("new_icon.png", lblNew1, tapNew_Tapped, false));
            toolsMale.Children.Add(CreateToolItem("open_file.png", lblOpen1, tapOpen1_Tapped, false));
            toolsMale.Children.Add(CreateToolItem("saveicon.png", lblSave1, tapSave1_Tapped, true));

            StackLayout firstPerson = new StackLayout();
            firstPerson.Children.Add(nameStackMale);
            firstPerson.Children.Add(birthStackMale);
            firstPerson.Children.Add(EntMPlace);
            firstPerson.Children.Add(coordinatesMale);
            firstPerson.Children.Add(btnSearchPlaceMale);
            firstPerson.Children.Add(toolsMale);

            //second person
            EntFName = CreateNameEntry(gapStyle);
            rbtnMale2 = CreateGenderRadio("gennder2");
            rbtnMale2.IsChecked = true;
            lblMale2 = CreateGenderLabel("Male");
            rbtnFemale2 = CreateGenderRadio("gennder2");
            rbtnFemale2.Margin = new Thickness(0, 0, 0, 0);
            lblFemale2 = CreateGenderLabel("Female");
            StackLayout nameStackFemale = new StackLayout { Orientation = StackOrientation.Horizontal };
            nameStackFemale.Children.Add(EntFName);
            nameStackFemale.Children.Add(rbtnMale2);
            nameStackFemale.Children.Add(lblMale2);
            nameStackFemale.Children.Add(rbtnFemale2);
            nameStackFemale.Children.Add(lblFemale2);

            btnDateFemale = CreateDatePartButton("Date", btnDate_ClickedFemale);
            btnMonthFemale = CreateDatePartButton("Month", btnMonth_ClickedFemale);
            btnyearFemale = CreateDatePartButton("Year", btnyear_ClickedFemale);
            StackLayout dayPartFemale = CreateDatePart("Date", btnDateFemale);
            dayPartFemale.HorizontalOptions = LayoutOptions.Center;
            dayPartFemale.WidthRequest = 50;
            StackLayout monthPartFemale = CreateDatePart("Month", btnMonthFemale);
            StackLayout yearPartFemale = CreateDatePart("Year", btnyearFemale);
            yearPartFemale.HorizontalOptions = LayoutOptions.Center;
            yearPartFemale.WidthRequest = 80;
            Ftime = new TimePicker();
            Grid.SetColumn(Ftime, 1);
            StackLayout birthStackFemale = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            birthStackFemale.Children.Add(dayPartFemale);
            birthStackFemale.Children.Add(monthPartFemale);
            birthStackFemale.Children.Add(yearPartFemale);
            birthStackFemale.Children.Add(Ftime);

            EntFPlace = new Entry { Placeholder = "Place", Text = "Delhi, India" };
            entLattFemale = CreateCoordinateEntry("28.40N", "Lattitude");
            entLongFemale = CreateCoordinateEntry("77.13E", "Longitude");
            entTimezoneFemale = CreateCoordinateEntry("5.30", "Timezone");
            StackLayout coordinatesFemale = new StackLayout { Orientation = StackOrientation.Horizontal };
            coordinatesFemale.Children.Add(entLattFemale);
            coordinatesFemale.Children.Add(entLongFemale);
            coordinatesFemale.Children.Add(entTimezoneFemale);

            btnSearchPlaceFemale = CreateSearchButton(btnSearchPlaceFemale_Clicked);

            lblNew2 = CreateToolLabel("New");
            lblOpen2 = CreateToolLabel("Open");
            lblSave2 = CreateToolLabel("Save");
            StackLayout toolsFemale = CreateToolBar();
            toolsFemale.Children.Add(CreateToolItem("new_icon.png", lblNew2, tapNew2_Tapped, false));
            toolsFemale.Children.Add(CreateToolItem("open_file.png", lblOpen2, tapOpen2_Tapped, false));
            toolsFemale.Children.Add(CreateToolItem("saveicon.png", lblSave2, tapSave2_Tapped, true));

            StackLayout secondPerson = new StackLayout();
            secondPerson.Children.Add(nameStackFemale);
            secondPerson.Children.Add(birthStackFemale);
            secondPerson.Children.Add(EntFPlace);
            secondPerson.Children.Add(coordinatesFemale);
            secondPerson.Children.Add(btnSearchPlaceFemale);
            secondPerson.Children.Add(toolsFemale);

            //form
            Button submitButton = new Button { Text = "Submit", Style = submitStyle };
            submitButton.Clicked += btnSubmit_Click;
            StackLayout personsStack = new StackLayout { Spacing = 20, Margin = new Thickness(25) };
            personsStack.Children.Add(CreateHeading("First Person", Color.DeepSkyBlue));
            personsStack.Children.Add(CreatePersonFrame(firstPerson));
            personsStack.Children.Add(CreateHeading("Second Person", Color.HotPink));
            personsStack.Children.Add(CreatePersonFrame(secondPerson));
            personsStack.Children.Add(submitButton);

            //date pickers
            dateviewMale = new birthData.DateTimePicker.Date
            {
                Margin = new Thickness(40, 50),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            dateviewMale.btnDateChange += dateview_btnDateChangeMale;
            dateviewMale.btnNextChange += dateview_btnNextChangeMale;

            MonthviewMale = new birthData.DateTimePicker.Month
            {
                Margin = new Thickness(40, 50),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            MonthviewMale.btnNextChange += Monthview_btnNextChangeMale;
            MonthviewMale.btnPreviousChange += Monthview_btnPreviousChangeMale;
            MonthviewMale.btnMonthChange += Monthview_btnMonthChangeMale;

            yearviewMale = new birthData.DateTimePicker.Year
            {
                Margin = new Thickness(20, 50),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            yearviewMale.btnNextChange += yearview_btnNextChangeMale;
            yearviewMale.btnYearChange += yearview_btnYearChangeMale;
            yearviewMale.btnPreviousChange += yearview_btnPreviousChangeMale;

            dateviewFemale = new birthData.DateTimePicker.Date
            {
                Margin = new Thickness(40, 50),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            dateviewFemale.btnDateChange += dateview_btnDateChangeFemale;
            dateviewFemale.btnNextChange += dateview_btnNextChangeFemale;

            MonthviewFemale = new birthData.DateTimePicker.Month
            {
                Margin = new Thickness(40, 50),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            MonthviewFemale.btnNextChange += Monthview_btnNextChangeFemale;
            MonthviewFemale.btnPreviousChange += Monthview_btnPreviousChangeFemale;
            MonthviewFemale.btnMonthChange += Monthview_btnMonthChangeFemale;

            yearviewFemale = new birthData.DateTimePicker.Year
            {
                Margin = new Thickness(20, 50),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            yearviewFemale.btnNextChange += yearview_btnNextChangeFemale;
            yearviewFemale.btnYearChange += yearview_btnYearChangeFemale;
            yearviewFemale.btnPreviousChange += yearview_btnPreviousChangeFemale;

            mainGrid = new Grid();
            mainGrid.Children.Add(new ScrollView { Content = personsStack });
            mainGrid.Children.Add(dateviewMale);
            mainGrid.Children.Add(MonthviewMale);
            mainGrid.Children.Add(yearviewMale);
            mainGrid.Children.Add(dateviewFemale);
            mainGrid.Children.Add(MonthviewFemale);
            mainGrid.Children.Add(yearviewFemale);

            this.Content = mainGrid;
        }

        /// <summary>
        /// Returns a bold medium-size section heading in the given color.
        /// </summary>
        private static Label CreateHeading(string text, Color color)
        {
            return new Label
            {
                Text = text,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = color,
                Margin = new Thickness(0)
            };
        }

        /// <summary>
        /// Wraps one person's panel in a shadowed frame with a colored border and inner padding.
        /// </summary>
        private static Frame CreatePersonFrame(StackLayout content)
        {
            return new Frame
            {
                HasShadow = true,
                BorderColor = Color.DeepSkyBlue,
                Padding = new Thickness(25),
                Margin = new Thickness(0),
                Content = content
            };
        }

        /// <summary>
        /// The style is passed in rather than looked up by key, so this helper works without the
        /// page's resources.
        /// </summary>
        private static Entry CreateNameEntry(Style style)
        {
            return new Entry
            {
                Placeholder = "Full Name",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = style,
                Keyboard = Keyboard.Text
            };
        }

        /// <summary>
        /// Radios that share a group name clear each other when one is checked. Panels use
        /// different group names, so the two persons' genders stay independent.
        /// </summary>
        private static RadioButton CreateGenderRadio(string groupName)
        {
            return new RadioButton
            {
                GroupName = groupName,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(RadioButton))
            };
        }

        /// <summary>
        /// The negative left margin pulls the caption close to its radio button.
        /// </summary>
        private static Label CreateGenderLabel(string text)
        {
            return new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(-10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
        }

        /// <summary>
        /// The text comes from a binding on the property named by path, so the button shows nothing
        /// until its binding context supplies that property.
        /// </summary>
        private static Button CreateDatePartButton(string path, EventHandler clicked)
        {
            Button button = new Button { BackgroundColor = Color.LightBlue, FontSize = 18 };
            button.SetBinding(Button.TextProperty, path);
            button.Clicked += clicked;
            return button;
        }

        /// <summary>
        /// Stacks a caption label above the given date-part button.
        /// </summary>
        private static StackLayout CreateDatePart(string caption, Button button)
        {
            StackLayout part = new StackLayout();
            part.Children.Add(new Label { Text = caption, HorizontalOptions = LayoutOptions.CenterAndExpand });
            part.Children.Add(button);
            return part;
        }

        /// <summary>
        /// Creates a coordinate or timezone entry with starting text. The placeholder only shows
        /// once that text is cleared.
        /// </summary>
        private static Entry CreateCoordinateEntry(string text, string placeholder)
        {
            return new Entry
            {
                Text = text,
                Placeholder = placeholder,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
        }

        /// <summary>
        /// Returns a full-width rounded button wired to the given click handler.
        /// </summary>
        private static Button CreateSearchButton(EventHandler clicked)
        {
            Button button = new Button
            {
                Text = "Search Place",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 10,
                TextColor = Color.White,
                Background = new SolidColorBrush(Color.FromHex("#0194f4"))
            };
            button.Clicked += clicked;
            return button;
        }

        /// <summary>
        /// Creates a horizontal row with top spacing to hold the tool items.
        /// </summary>
        private static StackLayout CreateToolBar()
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// The negative top margin pulls the caption up under its icon.
        /// </summary>
        private static Label CreateToolLabel(string text)
        {
            return new Label
            {
                Text = text,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, -10, 0, 0)
            };
        }

        /// <summary>
        /// The tap recognizer sits on the item's stack rather than on the image. A tap on either
        /// the icon or its caption therefore fires the handler.
        /// </summary>
        private static StackLayout CreateToolItem(string icon, Label caption, EventHandler tapped, bool transparentIcon)
        {
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            StackLayout item = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            item.GestureRecognizers.Add(tap);
            FFImageLoading.Forms.CachedImage image = new FFImageLoading.Forms.CachedImage
            {
                Source = icon,
                HeightRequest = 30,
                WidthRequest = 30
            };
            // Only the Save items pass true here, which gives their icon a transparent background
            // brush.
            if (transparentIcon)
            {
                image.Background = new SolidColorBrush(Color.Transparent);
            }
            item.Children.Add(image);
            item.Children.Add(caption);
            return item;
        }

        #endregion
    }

}
