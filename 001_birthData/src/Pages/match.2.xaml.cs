using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class match : ContentPage
    {
        public match()
        {


            InitializeComponent();
        }

        //load style resources for the page
        protected override void OnAppearing()
        {
            // Replaces the dictionary built in InitializeComponent each time the page appears. The
            // string setter values rely on the type converters of each property.
            base.OnAppearing();
            this.Resources = new ResourceDictionary();
            Style labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.MarginProperty, Value = "0,0,0,10" });
            this.Resources.Add("gap", labelStyle);
            Style gridStyle = new Style(typeof(Grid));
            gridStyle.Setters.Add(new Setter { Property = Grid.MarginProperty, Value = "0,0,0,10" });
            this.Resources.Add("gapgrid", gridStyle);
            Style btnStyle = new Style(typeof(Button));
            btnStyle.Setters.Add(new Setter { Property = Button.BackgroundColorProperty, Value = "#0194f4" });
            btnStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = "Medium" });
            btnStyle.Setters.Add(new Setter { Property = Button.HorizontalOptionsProperty, Value = "FillAndExpand" });

            btnStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = "White" });
            btnStyle.Setters.Add(new Setter { Property = Button.MarginProperty, Value = "0,15,0,10" });
            btnStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = "40" });
            this.Resources.Add("btnSubmit", btnStyle);
        }

        #region Submit

        /// <summary>
        /// Pushes onto the navigation stack, so going back returns to this page with its entries
        /// kept.
        /// </summary>
        public void btnSubmit_Click(object sender, EventArgs e)
        {
            this.Navigation.PushAsync(new matchOutput());
        }
        #endregion


        #region DateMalePart


        /// <summary>
        /// Only one of the three overlay views is shown at a time. Each button opens its own view
        /// and hides the other two.
        /// </summary>
        public void btnDate_ClickedMale(object sender, EventArgs e)
        {
            yearviewMale.IsVisible = false;
            dateviewMale.IsVisible = true;
            MonthviewMale.IsVisible = false;
        }
        public void btnMonth_ClickedMale(object sender, EventArgs e)
        {
            yearviewMale.IsVisible = false;
            dateviewMale.IsVisible = false;
            MonthviewMale.IsVisible = true;

        }
        public void btnyear_ClickedMale(object sender, EventArgs e)
        {
            yearviewMale.IsVisible = true;
            dateviewMale.IsVisible = false;
            MonthviewMale.IsVisible = false;
        }

        /// <summary>
        /// Choosing a day updates only the Date button and closes the picker. Month and year stay
        /// unchanged.
        /// </summary>
        public void dateview_btnDateChangeMale(object sender, EventArgs e)
        {
            btnDateMale.Text = dateviewMale.day;
            dateviewMale.IsVisible = false;
        }

        /// <summary>
        /// Moving on from day to month copies the chosen day forward, so the month view knows the
        /// day already picked.
        /// </summary>
        public void dateview_btnNextChangeMale(object sender, EventArgs e)
        {
            MonthviewMale.IsVisible = true;
            dateviewMale.IsVisible = false;
            MonthviewMale.day = dateviewMale.day;
        }

        /// <summary>
        /// The day is carried on once more into the year view. The month itself is not copied.
        /// </summary>
        public void Monthview_btnNextChangeMale(object sender, EventArgs e)
        {
            MonthviewMale.IsVisible = false;
            yearviewMale.IsVisible = true;
            yearviewMale.day = MonthviewMale.day;
        }

        /// <summary>
        /// Going back from month reopens the day view, reversing the day to month to year sequence.
        /// </summary>
        public void Monthview_btnPreviousChangeMale(object sender, EventArgs e)
        {
            MonthviewMale.IsVisible = false;
            dateviewMale.IsVisible = true;
        }
        /// <summary>
        /// Going back from year returns to the month view.
        /// </summary>
        public void yearview_btnPreviousChangeMale(object sender, EventArgs e)
        {
            yearviewMale.IsVisible = false;
            MonthviewMale.IsVisible = true;
        }
        public void Monthview_btnMonthChangeMale(object sender, EventArgs e)
        {
            btnMonthMale.Text = MonthviewMale.month;
            MonthviewMale.IsVisible = false;
        }

        public void yearview_btnNextChangeMale(object sender, EventArgs e)
        {
            yearviewMale.IsVisible = false;
        }

        public void yearview_btnYearChangeMale(object sender, EventArgs e)
        {
            btnyearMale.Text = yearviewMale.year;
            yearviewMale.IsVisible = false;
        }

        #endregion

        #region DateFemalePart


        public void btnDate_ClickedFemale(object sender, EventArgs e)
        {
            yearviewFemale.IsVisible = false;
            dateviewFemale.IsVisible = true;
            MonthviewFemale.IsVisible = false;
        }
        public void btnMonth_ClickedFemale(object sender, EventArgs e)
        {
            yearviewFemale.IsVisible = false;
            dateviewFemale.IsVisible = false;
            MonthviewFemale.IsVisible = true;

        }
        public void btnyear_ClickedFemale(object sender, EventArgs e)
        {
            yearviewFemale.IsVisible = true;
            dateviewFemale.IsVisible = false;
            MonthviewFemale.IsVisible = false;
        }

        /// <summary>
        /// Same flow as the first person, but on the second person's own views, so the two pickers
        /// never share state.
        /// </summary>
        public void dateview_btnDateChangeFemale(object sender, EventArgs e)
        {
            btnDateFemale.Text = dateviewFemale.day;
            dateviewFemale.IsVisible = false;
        }

        public void dateview_btnNextChangeFemale(object sender, EventArgs e)
        {
            MonthviewFemale.IsVisible = true;
            dateviewFemale.IsVisible = false;
            MonthviewFemale.day = dateviewFemale.day;
        }

        public void Monthview_btnNextChangeFemale(object sender, EventArgs e)
        {
            MonthviewFemale.IsVisible = false;
            yearviewFemale.IsVisible = true;
            yearviewFemale.day = MonthviewFemale.day;
        }

        public void Monthview_btnPreviousChangeFemale(object sender, EventArgs e)
        {
            MonthviewFemale.IsVisible = false;
            dateviewFemale.IsVisible = true;
        }
        public void yearview_btnPreviousChangeFemale(object sender, EventArgs e)
        {
            yearviewFemale.IsVisible = false;
            MonthviewFemale.IsVisible = true;
        }
        public void Monthview_btnMonthChangeFemale(object sender, EventArgs e)
        {
            btnMonthFemale.Text = MonthviewFemale.month;
            MonthviewFemale.IsVisible = false;
        }

        public void yearview_btnNextChangeFemale(object sender, EventArgs e)
        {
            yearviewFemale.IsVisible = false;
        }

        public void yearview_btnYearChangeFemale(object sender, EventArgs e)
        {
            btnyearFemale.Text = yearviewFemale.year;
            yearviewFemale.IsVisible = false;
        }

        #endregion
        #region Search place

        /// <summary>
        /// The request waits up to ten seconds at medium accuracy. The coordinates are written as
        /// plain decimal numbers, not in the "28.40N" style of the default text.
        /// </summary>
        public async void btnSearchPlaceMale_Clicked(object sender, EventArgs e)
        {
            // This is awaited inside an async void handler, so any exception is raised on the UI
            // context rather than returned to a caller.
            var location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));
            if (location.Longitude.ToString() != null)
            {
                entLongMale.Text = location.Longitude.ToString();
            }
            if (location.Longitude.ToString() != null)
            {
                entLattMale.Text = location.Latitude.ToString();
            }
        


        }
        /// <summary>
        /// Same as the first person's search, but it fills the second person's entries.
        /// </summary>
        public async void btnSearchPlaceFemale_Clicked(object sender, EventArgs e)
        {
            var location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));
            if (location.Longitude.ToString() != null)
            {
                entLongFemale.Text = location.Longitude.ToString();
            }
            if (location.Latitude.ToString() != null)
            {
                entLattFemale.Text = location.Latitude.ToString();
            }
        }

        #endregion

      
        #region Page to Page navigation 
        /// <summary>
        /// Pops this page, so it must have been pushed onto a NavigationPage stack.
        /// </summary>
        public async void imgHome_Tapped(object sender, EventArgs e)
        {


            await Navigation.PopAsync();
        }




        #endregion
        //time taken to load the page
        async void ContentPage_Appearing(object sender, EventArgs e)
        {

            // Waits one second and then does nothing else, so the appearing work is not blocked by
            // it.
            await System.Threading.Tasks.Task.Delay(1000);
        }
        #region New and Open Button Tapped event

        /// <summary>
        /// Resets the name and place entries of both persons, sets both time pickers to the current
        /// time of day, and writes a fixed date into the gender labels.
        /// </summary>
        private void tapNew_Tapped(object sender, EventArgs e)
        {
            EntFName.Text = "";
            EntFPlace.Text = "";
            EntMName.Text = "";
            EntMPlace.Text = "";
            // Parsed with the current culture, so this string must be readable in that culture's
            // date format.
            DateTime dt = Convert.ToDateTime("January 1,1990");
            DateTime dtp = Convert.ToDateTime(DateTime.Now);
            Mtime.Time = dtp.TimeOfDay;
            Ftime.Time = dtp.TimeOfDay;
            lblMale1.Text = dt.Date.ToString();
            lblMale2.Text = dt.ToString();
            lblFemale1.Text = dt.Date.ToString();
            lblFemale2.Text = dt.ToString();

        }


        /// <summary>
        /// The path comes from the file picker helper and is read in a single call, so the whole
        /// record is expected on one line.
        /// </summary>
        private async void tapOpen1_Tapped(object sender, EventArgs e)
        {
            openfiles him = new openfiles();
            string path = await him.OpenText();

            var alllines = File.ReadAllText(path);

            // Field order is fixed by the save handler: 0 day, 1 month, 2 year, 3 time, 4 place, 5
            // latitude, 6 longitude, 7 timezone, 8 first-radio flag, 9 name. The trailing ';'
            // written on save leaves an empty eleventh entry, which is never read.
            string[] all = alllines.Split(';');
            var date1 = all[0];
            var month1 = all[1];
            var year1 = all[2];
            // The label shows a fixed month and day. Only the year label takes its value from the
            // file.
            var datetoshow1 = Convert.ToDateTime("January 1" + "," + "2000");
            lblMale1.Text = datetoshow1.ToString("MMMM dd");
            lblMale2.Text = year1.ToString();



            // TimeSpan.ToString() on save writes "hh:mm:ss", so the split gives three parts. A
            // time of 05:30:00 round-trips as "05", "30", "00".
            string[] time = all[3].Split(':');
            var hr = time[0];
            var min = time[1];
            var sec = time[2];


            TimeSpan timeForm = TimeSpan.Parse(hr + ":" + min + ":" + sec);

            Mtime.Time = timeForm;



            var region = all[4];
            var latt = all[5];
            var log = all[6];
            var tr = all[7];
            var gentl = all[8];
            var n = all[9];

            EntMPlace.Text = region.ToString();
            entLattMale.Text = latt.ToString();
            entLongMale.Text = log.ToString();
            entTimezoneMale.Text = tr.ToString();
            EntMName.Text = n.ToString();

            // bool.ToString() writes "True" or "False", so the comparison ignores case. Any other
            // value, including an empty field, selects the second radio button.
            if (gentl.ToString().Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                rbtnMale1.IsChecked = true;
            }
            else
            {
                rbtnFemale1.IsChecked = true;
            }
        }



        /// <summary>
        /// The directory is created before the file so that CreateFile has a folder to create the
        /// file in.
        /// </summary>
        private async void tapSave1_Tapped(object sender, EventArgs e)
        {
            savefiles sv = new savefiles();
            await FileHandling.CreateDir("Cydanex");
            // Each person writes to its own fixed file name, so every save replaces the previous
            // one for that person.
            var path = await FileHandling.CreateFile("Cydanex", "Mfinput1.txt");
            // Only a null name blocks saving. An empty string still passes and is written.
            if (EntMName.Text != null)
            {
                // The field order must match the indexes read back in tapOpen1_Tapped. A ';'
                // inside any text field would shift every later index on reading.
                var alltext = btnDateMale.Text + ";" + btnMonthMale.Text + ";" + btnyearMale.Text + ";" + Mtime.Time.ToString() + ";" + EntMPlace.Text + ";" +
                    entLattMale.Text + ";" + entLongMale.Text + ";" + entTimezoneMale.Text + ";" + rbtnMale1.IsChecked.ToString() + ";" + EntMName.Text + ";";


                await sv.savefl(path, alltext);
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Text is Empty", "OK");

            }

        }




        private void tapNew2_Tapped(object sender, EventArgs e)
        {
            EntFName.Text = "";
            EntFPlace.Text = "";
            EntMName.Text = "";
            EntMPlace.Text = "";
            DateTime dt = Convert.ToDateTime("January 1,1990");
            DateTime dtp = Convert.ToDateTime(DateTime.Now);
            Mtime.Time = dtp.TimeOfDay;
            Ftime.Time = dtp.TimeOfDay;
            lblMale1.Text = dt.Date.ToString();
            lblMale2.Text = dt.ToString();
            lblFemale1.Text = dt.Date.ToString();
            lblFemale2.Text = dt.ToString();
        }


        private async void tapOpen2_Tapped(object sender, EventArgs e)
        {
            openfiles him = new openfiles();
            string path = await him.OpenText();

            var alllines = File.ReadAllText(path);

            // Same layout as the first person's file, so the indexes match the order written by
            // tapSave2_Tapped.
            string[] all = alllines.Split(';');
            var date2 = all[0];
            var month2 = all[1];
            var year2 = all[2];
            var datetoshow2 = Convert.ToDateTime("January 1" + "," + "2000");
            lblFemale1.Text = datetoshow2.ToString("MMMM dd");
            lblFemale2.Text = year2.ToString();


            // Three parts are expected here too. A value without two ':' separators throws on
            // time[1] or time[2].
            string[] time = all[3].Split(':');
            var hr = time[0];
            var min = time[1];
            var sec = time[2];


            TimeSpan timeForm = TimeSpan.Parse(hr + ":" + min + ":" + sec);


            Ftime.Time = timeForm;



            var region = all[4];
            var latt = all[5];
            var log = all[6];
            var tr = all[7];
            var gentl = all[8];
            var n = all[9];

            EntFPlace.Text = region.ToString();
            entLattFemale.Text = latt.ToString();
            entLongFemale.Text = log.ToString();
            entTimezoneFemale.Text = tr.ToString();
            EntFName.Text = n.ToString();

            // A "True" flag means the first radio of the second group was checked at save time.
            if (gentl.ToString().Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                rbtnMale2.IsChecked = true;
            }
            else
            {
                rbtnFemale2.IsChecked = true;
            }

        }
        private async void tapSave2_Tapped(object sender, EventArgs e)
        {
            savefiles sv = new savefiles();

            await FileHandling.CreateDir("Cydanex");
            var path = await FileHandling.CreateFile("Cydanex", "Ffinput1.txt");
            if (EntFName.Text != null)
            {
                // Keep this order in step with the indexes read in tapOpen2_Tapped.
                var alltext = btnDateFemale.Text + ";" + btnMonthFemale.Text + ";" + btnyearFemale.Text + ";" + Ftime.Time.ToString() + ";" + EntFPlace.Text + ";" +
                    entLattFemale.Text + ";" + entLongFemale.Text + ";" + entTimezoneFemale.Text + ";" + rbtnMale2.IsChecked.ToString() + ";" + EntFName.Text + ";";


                await sv.savefl(path, alltext);
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Text is Empty", "OK");

            }
        }
        #endregion

        #region Layout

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
        private birthData.DateTimePicker.Date dateviewMale;
        private birthData.DateTimePicker.Month MonthviewMale;
        private birthData.DateTimePicker.Year yearviewMale;
        private birthData.DateTimePicker.Date dateviewFemale;
        private birthData.DateTimePicker.Month MonthviewFemale;
        private birthData.DateTimePicker.Year yearviewFemale;

        /// <summary>
        /// Builds the whole page in code. The six picker overlays are added to mainGrid after the
        /// ScrollView, so they draw above the form when they are visible.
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
        /// Buttons that share a group name are mutually exclusive. Each person uses a separate
        /// group so that the two choices stay independent.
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
        /// The negative left margin pulls the label closer to its radio button.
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
        /// The text is bound to the given path on the button's BindingContext, so the shown value
        /// depends on what that context exposes.
        /// </summary>
        private static Button CreateDatePartButton(string path, EventHandler clicked)
        {
            Button button = new Button { BackgroundColor = Color.LightBlue, FontSize = 18 };
            button.SetBinding(Button.TextProperty, path);
            button.Clicked += clicked;
            return button;
        }

        private static StackLayout CreateDatePart(string caption, Button button)
        {
            StackLayout part = new StackLayout();
            part.Children.Add(new Label { Text = caption, HorizontalOptions = LayoutOptions.CenterAndExpand });
            part.Children.Add(button);
            return part;
        }

        private static Entry CreateCoordinateEntry(string text, string placeholder)
        {
            return new Entry
            {
                Text = text,
                Placeholder = placeholder,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
        }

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
        /// The negative top margin pulls the caption up toward the icon above it.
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
        /// The tap recognizer is attached to the whole stack, so tapping either the icon or the
        /// caption runs the handler.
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
            // Only the save icon gets a transparent background brush.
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
