/*
 * Builds the birth-data entry form in code and wires its controls to event handlers of this
 * partial class; six hidden date and time picker views and an activity indicator share the form's
 * grid cell, so they overlay the form when shown.
 */
using birthData.Render;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace birthData.Pages
{
    public partial class bdnew : ContentPage
    {
        private Grid maingrid;
        private RenderEntry entName, entLatt1, entLatt2, entLongt1, entLong2, entZone1, entZone2;
        private RadioButton rbtnMale, rbtnFemale;
        private Label lblMale, lblFemale, lblDate, lblMonth, lblYear, lblHour, lblMinutes, lblSeconds, lblLatt, lblLong, lblZone, lblLang, lblNew, lblOpen, lblSave, lblRecentBirthdata;
        private Button btnDate, btnMonth, btnyear, btnHour, btnMinutes, btnSeconds, btnSearchPlace;
        private Picker pkrLattSign, pkrLongSign, pkrzonesign, pkrWarSign, pkrWtHours, pkrWtMin, PkrLang, pkrAyan;
        private StackLayout stkRecent;
        private ListView lstviewRecent;
        private DateTimePicker.Date dateview;
        private DateTimePicker.Month Monthview;
        private DateTimePicker.Year yearview;
        private DateTimePicker.Hour hourview;
        private DateTimePicker.Minutes minutesview;
        private DateTimePicker.Seconds secondsview;
        private ActivityIndicator activity;

        /// <summary>
        /// The date and time buttons get their Text by binding to Date, Month, Year, Hour, Minutes
        /// and Seconds, so their labels come from whatever BindingContext the page is given.
        /// </summary>
        private void InitializeComponent()
        {
            Appearing += ContentPage_Appearing;

            #region ------- Title View -------
            var titleView = new StackLayout { Orientation = StackOrientation.Horizontal };

            var titleLabel = new Label
            {
                Text = "Enter Birth Data",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            titleLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, titleLabel);
            titleView.Children.Add(titleLabel);

            var homeImage = new CachedImage
            {
                HeightRequest = 25,
                WidthRequest = 25,
                Source = "home_White.png",
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 10, 0)
            };
            var homeTap = new TapGestureRecognizer();
            homeTap.Tapped += imgHome_Tapped;
            homeImage.GestureRecognizers.Add(homeTap);
            titleView.Children.Add(homeImage);

            NavigationPage.SetTitleView(this, titleView);
            #endregion

            maingrid = new Grid
            {
                Margin = new Thickness(0, 20, 0, 0),
                Padding = new Thickness(5, 0)
            };

            var mainStack = new StackLayout();

            #region ------- Name & Gender -------
            var nameRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            nameRow.Children.Add(new CachedImage { Source = "user.png", HeightRequest = 30, WidthRequest = 30 });

            var nameFrame = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = true,
                BorderColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            entName = new RenderEntry
            {
                Placeholder = "Enter Name",
                ReturnType = ReturnType.Next
            };
            nameFrame.Content = entName;
            nameRow.Children.Add(nameFrame);

            rbtnMale = new RadioButton
            {
                GroupName = "gennder",
                IsChecked = true,
                HorizontalOptions = LayoutOptions.Start
            };
            rbtnMale.FontSize = Device.GetNamedSize(NamedSize.Medium, rbtnMale);
            nameRow.Children.Add(rbtnMale);

            lblMale = new Label
            {
                Text = "Male",
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(-10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            nameRow.Children.Add(lblMale);

            rbtnFemale = new RadioButton
            {
                GroupName = "gennder",
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start
            };
            rbtnFemale.FontSize = Device.GetNamedSize(NamedSize.Medium, rbtnFemale);
            nameRow.Children.Add(rbtnFemale);

            lblFemale = new Label
            {
                Text = "Female",
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(-10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            nameRow.Children.Add(lblFemale);

            mainStack.Children.Add(nameRow);
            #endregion

            #region ------- Date & Time -------
            var dateRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            dateRow.Children.Add(new CachedImage { Source = "cal.png", HeightRequest = 30, WidthRequest = 30 });

            var dateTimeStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 0)
            };

            var dateStack = new StackLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 45 };
            lblDate = new Label { Text = "Date", HorizontalOptions = LayoutOptions.CenterAndExpand };
            dateStack.Children.Add(lblDate);
            btnDate = new Button { BackgroundColor = Color.LightBlue, FontSize = 18 };
            btnDate.SetBinding(Button.TextProperty, "Date");
            btnDate.Clicked += btnDate_Clicked;
            dateStack.Children.Add(btnDate);
            dateTimeStack.Children.Add(dateStack);

            var monthStack = new StackLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 45 };
            lblMonth = new Label { Text = "Month", HorizontalOptions = LayoutOptions.CenterAndExpand };
            monthStack.Children.Add(lblMonth);
            btnMonth = new Button { BackgroundColor = Color.LightBlue, FontSize = 18 };
            btnMonth.SetBinding(Button.TextProperty, "Month");
            btnMonth.Clicked += btnMonth_Clicked;
            monthStack.Children.Add(btnMonth);
            dateTimeStack.Children.Add(monthStack);

            var yearStack = new StackLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 70 };
            lblYear = new Label { Text = "Year", HorizontalOptions = LayoutOptions.CenterAndExpand };
            yearStack.Children.Add(lblYear);
            btnyear = new Button { BackgroundColor = Color.LightBlue, FontSize = 18 };
            btnyear.SetBinding(Button.TextProperty, "Year");
            btnyear.Clicked += btnyear_Clicked;
            yearStack.Children.Add(btnyear);
            dateTimeStack.Children.Add(yearStack);

            var hourStack = new StackLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 45 };
            lblHour = new Label { Text = "Hour", HorizontalOptions = LayoutOptions.CenterAndExpand };
            hourStack.Children.Add(lblHour);
            btnHour = new Button { BackgroundColor = Color.LightBlue, FontSize = 18 };
            btnHour.SetBinding(Button.TextProperty, "Hour");
            btnHour.Clicked += btnHour_Clicked;
            hourStack.Children.Add(btnHour);
            dateTimeStack.Children.Add(hourStack);

            var minutesStack = new StackLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 55 };
            lblMinutes = new Label { Text = "Minutes", HorizontalOptions = LayoutOptions.CenterAndExpand };
            minutesStack.Children.Add(lblMinutes);
            btnMinutes = new Button { BackgroundColor = Color.LightBlue, FontSize = 18 };
            btnMinutes.SetBinding(Button.TextProperty, "Minutes");
            btnMinutes.Clicked += btnMinutes_Clicked;
            minutesStack.Children.Add(btnMinutes);
            dateTimeStack.Children.Add(minutesStack);

            var secondsStack = new StackLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 55 };
            lblSeconds = new Label { Text = "Seconds", HorizontalOptions = LayoutOptions.CenterAndExpand };
            secondsStack.Children.Add(lblSeconds);
            btnSeconds = new Button { BackgroundColor = Color.LightBlue, FontSize = 18 };
            btnSeconds.SetBinding(Button.TextProperty, "Seconds");
            btnSeconds.Clicked += btnSeconds_Clicked;
            secondsStack.Children.Add(btnSeconds);
            dateTimeStack.Children.Add(secondsStack);

            dateRow.Children.Add(dateTimeStack);
            mainStack.Children.Add(dateRow);
            #endregion

            #region ------- Place -------
            var placeRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 10, 0)
            };
            placeRow.Children.Add(new CachedImage
            {
                Source = "loc.png",
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30,
                WidthRequest = 30
            });

            btnSearchPlace = new Button
            {
                Text = "Search Place",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 10,
                Padding = new Thickness(0),
                TextColor = Color.White,
                Background = new SolidColorBrush(Color.FromHex("#0194f4"))
            };
            btnSearchPlace.Clicked += btnSearchPlace_Clicked;
            placeRow.Children.Add(btnSearchPlace);

            var btnCurrentLocation = new Button
            {
                Text = "Current Location",
                CornerRadius = 10,
                FontSize = 10,
                TextColor = Color.White,
                Background = new SolidColorBrush(Color.FromHex("#0194f4"))
            };
            btnCurrentLocation.Clicked += getCurrentLocation_Click;
            placeRow.Children.Add(btnCurrentLocation);

            mainStack.Children.Add(placeRow);
            #endregion

            #region ------- Latitude / Longitude / Zone -------
            var coordinatesRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 0)
            };

            var lattStack = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            lblLatt = new Label { Text = "Latitude", HorizontalOptions = LayoutOptions.CenterAndExpand };
            lattStack.Children.Add(lblLatt);
            var lattInputs = new StackLayout { Orientation = StackOrientation.Horizontal };

            var latt1Frame = new Frame { Padding = new Thickness(0, 0, 0, 0), HasShadow = true, BorderColor = Color.LightGray };
            entLatt1 = new RenderEntry { HorizontalTextAlignment = TextAlignment.Center, MaxLength = 3, WidthRequest = 40 };
            latt1Frame.Content = entLatt1;
            lattInputs.Children.Add(latt1Frame);

            var latt2Frame = new Frame { Padding = new Thickness(0, 0, 0, 0), Margin = new Thickness(-5, 0, 0, 0), HasShadow = true, BorderColor = Color.LightGray };
            entLatt2 = new RenderEntry { HorizontalTextAlignment = TextAlignment.Center, MaxLength = 3, WidthRequest = 40 };
            latt2Frame.Content = entLatt2;
            lattInputs.Children.Add(latt2Frame);

            var lattSignFrame = new Frame { Padding = new Thickness(0, 0, 0, 0), Margin = new Thickness(-5, 0, 0, 0), HasShadow = true, BorderColor = Color.LightGray };
            pkrLattSign = new Picker { WidthRequest = 25, HorizontalTextAlignment = TextAlignment.Center };
            pkrLattSign.Items.Add("N");
            pkrLattSign.Items.Add("S");
            lattSignFrame.Content = pkrLattSign;
            lattInputs.Children.Add(lattSignFrame);

            lattStack.Children.Add(lattInputs);
            coordinatesRow.Children.Add(lattStack);

            var longStack = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            lblLong = new Label { Text = "Longitude", HorizontalOptions = LayoutOptions.CenterAndExpand };
            longStack.Children.Add(lblLong);
            var longInputs = new StackLayout { Orientation = StackOrientation.Horizontal };

            var long1Frame = new Frame { Padding = new Thickness(0, 0, 0, 0), Margin = new Thickness(5, 0, 0, 0), HasShadow = true, BorderColor = Color.LightGray, HorizontalOptions = LayoutOptions.FillAndExpand };
            entLongt1 = new RenderEntry { HorizontalTextAlignment = TextAlignment.Center, MaxLength = 3, WidthRequest = 40 };
            long1Frame.Content = entLongt1;
            longInputs.Children.Add(long1Frame);

            var long2Frame = new Frame { Padding = new Thickness(0, 0, 0, 0), Margin = new Thickness(-5, 0, 0, 0), HasShadow = true, BorderColor = Color.LightGray };
            entLong2 = new RenderEntry { HorizontalTextAlignment = TextAlignment.Center, MaxLength = 3, WidthRequest = 40 };
            long2Frame.Content = entLong2;
            longInputs.Children.Add(long2Frame);

            var longSignFrame = new Frame { Padding = new Thickness(0, 0, 0, 0), Margin = new Thickness(-5, 0, 0, 0), BorderColor = Color.LightGray };
            pkrLongSign = new Picker { WidthRequest = 25, HorizontalTextAlignment = TextAlignment.Center };
            pkrLongSign.Items.Add("E");
            pkrLongSign.Items.Add("W");
            longSignFrame.Content = pkrLongSign;
            longInputs.Children.Add(longSignFrame);

            longStack.Children.Add(longInputs);
            coordinatesRow.Children.Add(longStack);

            var zoneStack = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand, IsVisible = false };
            lblZone = new Label { Text = "Zone", HorizontalOptions = LayoutOptions.CenterAndExpand };
            zoneStack.Children.Add(lblZone);
            var zoneInputs = new StackLayout { Orientation = StackOrientation.Horizontal };

            var zone1Frame = new Frame { Padding = new Thickness(0, 0, 0, 0), Margin = new Thickness(5, 0, 0, 0), HasShadow = true, BorderColor = Color.LightGray, HorizontalOptions = LayoutOptions.FillAndExpand };
            entZone1 = new RenderEntry { HorizontalTextAlignment = TextAlignment.Center, MaxLength = 3, WidthRequest = 40 };
            zone1Frame.Content = entZone1;
            zoneInputs.Children.Add(zone1Frame);

            var zone2Frame = new Frame { Padding = new Thickness(0, 0, 0, 0), Margin = new Thickness(-5, 0, 0, 0), HasShadow = true, BorderColor = Color.LightGray };
            entZone2 = new RenderEntry { HorizontalTextAlignment = TextAlignment.Center, MaxLength = 3, WidthRequest = 40 };
            zone2Frame.Content = entZone2;
            zoneInputs.Children.Add(zone2Frame);

            var zoneSignFrame = new Frame { Padding = new Thickness(0, 0, 0, 0), Margin = new Thickness(-5, 0, 0, 0), HasShadow = true, BorderColor = Color.LightGray };
            pkrzonesign = new Picker { WidthRequest = 25, HorizontalTextAlignment = TextAlignment.Center };
            pkrzonesign.Items.Add("E");
            pkrzonesign.Items.Add("W");
            zoneSignFrame.Content = pkrzonesign;
            zoneInputs.Children.Add(zoneSignFrame);

            zoneStack.Children.Add(zoneInputs);
            coordinatesRow.Children.Add(zoneStack);

            mainStack.Children.Add(coordinatesRow);
            #endregion

            #region ------- Settings & Actions -------
            var settingsStack = new StackLayout();

            var optionsStack = new StackLayout { Margin = new Thickness(0, 5, 0, 0) };

            var warRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 5, 10, 0)
            };
            warRow.Children.Add(new Label { Text = "DST/War", VerticalOptions = LayoutOptions.Center });

            var warSignStack = new StackLayout();
            var warSignFrame = new Frame { Padding = new Thickness(0, 1), HasShadow = true, BorderColor = Color.LightGray };
            pkrWarSign = new Picker { SelectedIndex = 0, WidthRequest = 50, HorizontalTextAlignment = TextAlignment.Center, FontSize = 16 };
            pkrWarSign.Items.Add("+");
            pkrWarSign.Items.Add("-");
            warSignFrame.Content = pkrWarSign;
            warSignStack.Children.Add(warSignFrame);
            warRow.Children.Add(warSignStack);

            var wtHoursStack = new StackLayout();
            var wtHoursFrame = new Frame { Padding = new Thickness(0, 1), HasShadow = true, BorderColor = Color.LightGray };
            pkrWtHours = new Picker { SelectedIndex = 0, WidthRequest = 50, HorizontalTextAlignment = TextAlignment.Center, FontSize = 16 };
            pkrWtHours.SelectedIndexChanged += PkrChartStyle_SelectedIndexChanged;
            wtHoursFrame.Content = pkrWtHours;
            wtHoursStack.Children.Add(wtHoursFrame);
            warRow.Children.Add(wtHoursStack);

            var wtMinStack = new StackLayout();
            var wtMinFrame = new Frame { Padding = new Thickness(0, 1), HasShadow = true, BorderColor = Color.LightGray };
            pkrWtMin = new Picker { SelectedIndex = 0, WidthRequest = 50, HorizontalTextAlignment = TextAlignment.Center, FontSize = 16 };
            pkrWtMin.SelectedIndexChanged += PkrChartStyle_SelectedIndexChanged;
            wtMinFrame.Content = pkrWtMin;
            wtMinStack.Children.Add(wtMinFrame);
            warRow.Children.Add(wtMinStack);

            var btnTransitPlace = new Button
            {
                Text = "Transit Place",
                HeightRequest = 30,
                CornerRadius = 10,
                FontSize = 10,
                TextColor = Color.White
            };
            btnTransitPlace.Clicked += Button_Clicked;
            btnTransitPlace.BackgroundColor = Color.FromHex("#0194F4");
            btnTransitPlace.HorizontalOptions = LayoutOptions.EndAndExpand;
            warRow.Children.Add(btnTransitPlace);

            optionsStack.Children.Add(warRow);

            var languageRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 5)
            };

            var langStack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            lblLang = new Label { Text = "Language", HorizontalOptions = LayoutOptions.CenterAndExpand };
            langStack.Children.Add(lblLang);
            var langFrame = new Frame { Padding = new Thickness(0, 1), HasShadow = true, BorderColor = Color.LightGray };
            PkrLang = new Picker { HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center, FontSize = 16 };
            PkrLang.SelectedIndexChanged += PkrLang_SelectedIndexChanged;
            PkrLang.SelectedIndex = 0;
            PkrLang.WidthRequest = 80;
            PkrLang.Items.Add("English");
            PkrLang.Items.Add("Hindi");
            langFrame.Content = PkrLang;
            langStack.Children.Add(langFrame);
            languageRow.Children.Add(langStack);

            var ayanStack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            ayanStack.Children.Add(new Label { Text = "Ayanamasa", HorizontalOptions = LayoutOptions.CenterAndExpand });
            var ayanFrame = new Frame { Padding = new Thickness(0, 1), HasShadow = true, BorderColor = Color.LightGray };
            pkrAyan = new Picker { SelectedIndex = 0, HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center, FontSize = 16 };
            pkrAyan.SelectedIndexChanged += PkrAyan_SelectedIndexChanged;
            pkrAyan.Items.Add("NC Lahiri");
            pkrAyan.Items.Add("Sri Sanatan");
            pkrAyan.Items.Add("KP I");
            pkrAyan.Items.Add("KP II");
            pkrAyan.Items.Add("BV Raman");
            pkrAyan.Items.Add("Manu");
            pkrAyan.Items.Add("Sayan");
            pkrAyan.Items.Add("SPS");
            ayanFrame.Content = pkrAyan;
            ayanStack.Children.Add(ayanFrame);
            languageRow.Children.Add(ayanStack);

            optionsStack.Children.Add(languageRow);
            settingsStack.Children.Add(optionsStack);

            settingsStack.Children.Add(new BoxView { HeightRequest = 1, Color = Color.LightGray });

            var actionsRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var newStack = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            var newTap = new TapGestureRecognizer();
            newTap.Tapped += newbd_Tapped;
            newStack.GestureRecognizers.Add(newTap);
            newStack.Children.Add(new CachedImage { Source = "new_icon.png", HeightRequest = 30, WidthRequest = 30 });
            lblNew = new Label
            {
                Text = "New",
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, -10, 0, 0)
            };
            newStack.Children.Add(lblNew);
            actionsRow.Children.Add(newStack);

            var openStack = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            var openTap = new TapGestureRecognizer();
            openTap.Tapped += openButton_Tapped;
            openStack.GestureRecognizers.Add(openTap);
            openStack.Children.Add(new CachedImage { Source = "open_file.png", HeightRequest = 30, WidthRequest = 30 });
            lblOpen = new Label
            {
                Text = "Open",
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, -10, 0, 0)
            };
            openStack.Children.Add(lblOpen);
            actionsRow.Children.Add(openStack);

            var saveStack = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            var saveTap = new TapGestureRecognizer();
            saveTap.Tapped += saveButton_Tapped;
            saveStack.GestureRecognizers.Add(saveTap);
            saveStack.Children.Add(new CachedImage
            {
                Source = "saveicon.png",
                HeightRequest = 30,
                WidthRequest = 30,
                Background = new SolidColorBrush(Color.Transparent)
            });
            lblSave = new Label
            {
                Text = "Save",
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, -10, 0, 0)
            };
            saveStack.Children.Add(lblSave);
            actionsRow.Children.Add(saveStack);

            var showStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(-10, 0, 0, 0)
            };
            var showTap = new TapGestureRecognizer();
            showTap.Tapped += showKundli_Tapped;
            showStack.GestureRecognizers.Add(showTap);
            showStack.Children.Add(new CachedImage
            {
                Source = "kundicon.png",
                HeightRequest = 30,
                Aspect = Aspect.Fill,
                WidthRequest = 50
            });
            showStack.Children.Add(new Label
            {
                Text = "Show",
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, -10, 0, 0)
            });
            actionsRow.Children.Add(showStack);

            settingsStack.Children.Add(actionsRow);
            settingsStack.Children.Add(new BoxView { HeightRequest = 1, Color = Color.LightGray });

            mainStack.Children.Add(settingsStack);
            #endregion

            #region ------- Recent -------
            stkRecent = new StackLayout { Margin = new Thickness(10, 0, 0, 0) };
            var recentHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            lblRecentBirthdata = new Label
            {
                Text = "Recent Birthdata:",
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Blue,
                TextDecorations = TextDecorations.Underline
            };
            recentHeader.Children.Add(lblRecentBirthdata);
            stkRecent.Children.Add(recentHeader);

            lstviewRecent = new ListView { HeightRequest = 100 };
            lstviewRecent.ItemSelected += lstviewRecent_ItemSelected;
            stkRecent.Children.Add(lstviewRecent);

            mainStack.Children.Add(stkRecent);
            #endregion

            maingrid.Children.Add(mainStack);

            #region ------- Pickers -------
            dateview = new DateTimePicker.Date { Margin = new Thickness(40, 50) };
            dateview.btnDateChange += dateview_btnDateChange;
            dateview.btnClose += dateview_btnClose;
            dateview.btnNextChange += dateview_btnNextChange;
            dateview.IsVisible = false;
            dateview.HorizontalOptions = LayoutOptions.Center;
            dateview.VerticalOptions = LayoutOptions.Center;
            maingrid.Children.Add(dateview);

            Monthview = new DateTimePicker.Month { Margin = new Thickness(40, 50), IsVisible = false };
            Monthview.btnClose += Monthview_btnClose;
            Monthview.HorizontalOptions = LayoutOptions.Center;
            Monthview.btnNextChange += Monthview_btnNextChange;
            Monthview.btnPreviousChange += Monthview_btnPreviousChange;
            Monthview.btnMonthChange += Monthview_btnMonthChange;
            Monthview.VerticalOptions = LayoutOptions.Center;
            maingrid.Children.Add(Monthview);

            yearview = new DateTimePicker.Year { Margin = new Thickness(20, 50) };
            yearview.btnClose += yearview_btnClose;
            yearview.IsVisible = false;
            yearview.HorizontalOptions = LayoutOptions.Center;
            yearview.btnNextChange += yearview_btnNextChange;
            yearview.btnYearChange += yearview_btnYearChange;
            yearview.btnPreviousChange += yearview_btnPreviousChange;
            yearview.VerticalOptions = LayoutOptions.Center;
            maingrid.Children.Add(yearview);

            hourview = new DateTimePicker.Hour
            {
                Margin = new Thickness(40, 50),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            hourview.btnHourChange += hourview_btnHourChange;
            hourview.btnClose += hourview_btnClose;
            hourview.btnNextChange += hourview_btnNextChange;
            hourview.btnPreviousChange += hourview_btnPreviousChange;
            maingrid.Children.Add(hourview);

            minutesview = new DateTimePicker.Minutes
            {
                Margin = new Thickness(40, 50),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center
            };
            minutesview.btnNextChange += minutesview_btnNextChange;
            minutesview.btnClose += minutesview_btnClose;
            minutesview.btnPreviousChange += minutesview_btnPreviousChange;
            minutesview.btnMinutes += minutesview_btnMinutes;
            minutesview.VerticalOptions = LayoutOptions.Center;
            maingrid.Children.Add(minutesview);

            secondsview = new DateTimePicker.Seconds { Margin = new Thickness(20, 50) };
            secondsview.btnClose += secondsview_btnClose;
            secondsview.IsVisible = false;
            secondsview.HorizontalOptions = LayoutOptions.Center;
            secondsview.btnPreviousChange += secondsview_btnPreviousChange;
            secondsview.VerticalOptions = LayoutOptions.Center;
            secondsview.btnSeconds += secondsview_btnSeconds;
            maingrid.Children.Add(secondsview);
            #endregion

            activity = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            maingrid.Children.Add(activity);

            Content = new ScrollView { Content = maingrid };
        }
    }
}
