/*
 * Builds the question form in code, binding its entries and pickers two-way to "ask" properties on
 * the binding context and placing four optional event rows inside an expander.
 */
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace birthData.Pages
{
    public partial class AskQuestions : ContentPage
    {
        private Entry entname, entLatt, entLong, rntemail, entMob;
        private RadioButton rbtnMale;
        private Button btnsearchplace;
        private Expander expander;
        private FFImageLoading.Forms.CachedImage img;
        /// <summary>
        /// Index i of these arrays forms event row i+1; its picker, date and time controls share
        /// ClassId "1" to "4", and each row type uses one shared handler.
        /// </summary>
        private Picker pkr1, pkr2, pkr3, pkr4;
        private DatePicker dpkr1, dpkr2, dpkr3, dpkr4;
        private TimePicker tpkr1, tpkr2, tpkr3, tpkr4;
        private Label lblofferdiscount, lbloldAmount, lblnewAmount;
        private ActivityIndicator activity;

        private void InitializeComponent()
        {
            entname = new Entry { StyleId = "entname" };
            rbtnMale = new RadioButton { StyleId = "rbtnMale" };
            btnsearchplace = new Button { StyleId = "btnsearchplace" };
            entLatt = new Entry { StyleId = "entLatt" };
            entLong = new Entry { StyleId = "entLong" };
            expander = new Expander { StyleId = "expander" };
            img = new FFImageLoading.Forms.CachedImage { StyleId = "img" };
            pkr1 = new Picker { StyleId = "pkr1" };
            dpkr1 = new DatePicker { StyleId = "dpkr1" };
            tpkr1 = new TimePicker { StyleId = "tpkr1" };
            pkr2 = new Picker { StyleId = "pkr2" };
            dpkr2 = new DatePicker { StyleId = "dpkr2" };
            tpkr2 = new TimePicker { StyleId = "tpkr2" };
            pkr3 = new Picker { StyleId = "pkr3" };
            dpkr3 = new DatePicker { StyleId = "dpkr3" };
            tpkr3 = new TimePicker { StyleId = "tpkr3" };
            pkr4 = new Picker { StyleId = "pkr4" };
            dpkr4 = new DatePicker { StyleId = "dpkr4" };
            tpkr4 = new TimePicker { StyleId = "tpkr4" };
            rntemail = new Entry { StyleId = "rntemail" };
            entMob = new Entry { StyleId = "entMob" };
            lblofferdiscount = new Label { StyleId = "lblofferdiscount" };
            lbloldAmount = new Label { StyleId = "lbloldAmount" };
            lblnewAmount = new Label { StyleId = "lblnewAmount" };
            activity = new ActivityIndicator { StyleId = "activity" };

            var entryStyle = new Style(typeof(Entry));
            entryStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = Color.Gray });
            entryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = Color.Black });

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            labelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });

            var frameStyle = new Style(typeof(Frame));
            frameStyle.Setters.Add(new Setter { Property = Frame.HasShadowProperty, Value = true });
            frameStyle.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Color.LightGray });
            frameStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            frameStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            frameStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d });
            frameStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(5, 2, 5, 2) });
            frameStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });

            Resources = new ResourceDictionary
            {
                { "entryStyle", entryStyle },
                { "labelStyle", labelStyle },
                { "frameStyle", frameStyle }
            };

            Title = "Ask a Question";
            BackgroundColor = Color.White;

            var homeTap = new TapGestureRecognizer();
            homeTap.Tapped += imgHome_Tapped;
            var imgHome = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                Source = ImageSource.FromFile("home_White.png"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 10, 0)
            };
            imgHome.GestureRecognizers.Add(homeTap);

            NavigationPage.SetTitleView(this, new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new Label
                    {
                        Text = "Ask Question",
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        TextColor = Color.White,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontSize = 20
                    },
                    imgHome
                }
            });

            Label Caption(string text) => new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                Margin = new Thickness(5, 10, 0, 0)
            };

            Frame Boxed(View content) => new Frame { Style = frameStyle, Content = content };

            var form = new StackLayout { Padding = new Thickness(20) };

            form.Children.Add(new Label
            {
                Text = "Name",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                Margin = new Thickness(5, 0, 0, 0)
            });
            entname.SetBinding(Entry.TextProperty, "ask.name", BindingMode.TwoWay);
            entname.ReturnType = ReturnType.Next;
            entname.Style = entryStyle;
            form.Children.Add(Boxed(entname));

            form.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5, 10, 0, 0),
                Children =
                {
                    new Label { Text = "Date of Birth", HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 16 },
                    new Label { Text = "Time", HorizontalOptions = LayoutOptions.End, WidthRequest = 120, FontSize = 16 }
                }
            });

            var dpkrBirth = new DatePicker { Format = "dd-MM-yyyy" };
            dpkrBirth.SetBinding(DatePicker.DateProperty, "ask.dob", BindingMode.TwoWay);
            var tpkrBirth = new TimePicker();
            tpkrBirth.SetBinding(TimePicker.TimeProperty, "ask.tob", BindingMode.TwoWay);
            form.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    Boxed(dpkrBirth),
                    new Frame
                    {
                        WidthRequest = 120,
                        BorderColor = Color.LightGray,
                        Padding = new Thickness(0),
                        Content = tpkrBirth
                    }
                }
            });

            form.Children.Add(Caption("Select Gender"));
            rbtnMale.CheckedChanged += rbtnMale_CheckedChanged;
            rbtnMale.IsChecked = true;
            rbtnMale.HorizontalOptions = LayoutOptions.Center;
            form.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    rbtnMale,
                    new Label { Text = "Male", Margin = new Thickness(-5, 0, 0, 0) },
                    new RadioButton { ClassId = "1", Margin = new Thickness(5, 0, 0, 0), HorizontalOptions = LayoutOptions.Center },
                    new Label { Text = "Female", Margin = new Thickness(-5, 0, 0, 0) }
                }
            });

            btnsearchplace.Clicked += btnSeachPlace;
            btnsearchplace.TextColor = Color.White;
            btnsearchplace.BackgroundColor = Color.FromHex("#0194F4");
            btnsearchplace.FontSize = 16;
            btnsearchplace.CornerRadius = 40;
            btnsearchplace.Margin = new Thickness(0, 10, 0, 0);
            btnsearchplace.HeightRequest = 50;
            btnsearchplace.HorizontalOptions = LayoutOptions.FillAndExpand;
            form.Children.Add(btnsearchplace);

            form.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5, 10, 0, 0),
                Children =
                {
                    new Label { Text = "Latitiude", HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = 16 },
                    new Label { Text = "Longitude", HorizontalOptions = LayoutOptions.FillAndExpand, WidthRequest = 100, FontSize = 16 }
                }
            });

            entLatt.HorizontalOptions = LayoutOptions.FillAndExpand;
            entLatt.ReturnType = ReturnType.Next;
            entLatt.Style = entryStyle;
            entLong.HorizontalOptions = LayoutOptions.FillAndExpand;
            entLong.ReturnType = ReturnType.Next;
            entLong.Style = entryStyle;
            form.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { Boxed(entLatt), Boxed(entLong) }
            });

            form.Children.Add(Caption("Select Category"));
            var pkrCategory = new Picker
            {
                ItemDisplayBinding = new Binding("subjecteng"),
                Title = "----Select----",
                TextColor = Color.Black,
                TitleColor = Color.Gray
            };
            pkrCategory.SetBinding(Picker.ItemsSourceProperty, "Subjects");
            pkrCategory.SetBinding(Picker.SelectedItemProperty, "selectedQuesCat", BindingMode.TwoWay);
            form.Children.Add(Boxed(pkrCategory));

            form.Children.Add(Caption("Select Question"));
            var pkrQuestion = new Picker
            {
                ItemDisplayBinding = new Binding("topiceng"),
                Title = "----Select----",
                TitleColor = Color.Gray,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            pkrQuestion.SetBinding(Picker.ItemsSourceProperty, "Questions");
            pkrQuestion.SetBinding(Picker.SelectedItemProperty, "selectedQuestion", BindingMode.TwoWay);
            form.Children.Add(Boxed(pkrQuestion));

            expander.Tapped += exp_Tapped;
            img.Source = ImageSource.FromFile("dropdown.png");
            img.HeightRequest = 15;
            img.WidthRequest = 20;
            expander.Header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label { Text = "Events (Optional)", HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 16 },
                    img
                }
            };

            var eventPickers = new[] { pkr1, pkr2, pkr3, pkr4 };
            var eventDates = new[] { dpkr1, dpkr2, dpkr3, dpkr4 };
            var eventTimes = new[] { tpkr1, tpkr2, tpkr3, tpkr4 };
            var eventRows = new StackLayout();
            for (int i = 0; i < eventPickers.Length; i++)
            {
                string classId = (i + 1).ToString();

                eventPickers[i].SelectedIndexChanged += pkr_SelectedIndexChanged;
                eventPickers[i].Title = "----Select----";
                eventPickers[i].ClassId = classId;
                eventPickers[i].HorizontalOptions = LayoutOptions.FillAndExpand;

                eventDates[i].ClassId = classId;
                eventDates[i].DateSelected += dpkr_DateSelected;

                eventTimes[i].ClassId = classId;
                eventTimes[i].Unfocused += tpkr_Unfocused;

                eventRows.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { eventPickers[i], eventDates[i], eventTimes[i] }
                });
            }
            expander.Content = eventRows;

            form.Children.Add(new Frame
            {
                HasShadow = true,
                Margin = new Thickness(0, 5, 0, 0),
                BorderColor = Color.LightGray,
                Padding = new Thickness(10),
                Content = expander
            });

            form.Children.Add(Caption("Email Id"));
            rntemail.SetBinding(Entry.TextProperty, "ask.email", BindingMode.TwoWay);
            rntemail.ReturnType = ReturnType.Next;
            rntemail.Keyboard = Keyboard.Email;
            rntemail.Style = entryStyle;
            form.Children.Add(Boxed(rntemail));

            form.Children.Add(Caption("Mobile No."));
            entMob.SetBinding(Entry.TextProperty, "ask.phone", BindingMode.TwoWay);
            entMob.ReturnType = ReturnType.Next;
            entMob.Keyboard = Keyboard.Telephone;
            entMob.Style = entryStyle;
            form.Children.Add(Boxed(entMob));

            form.Children.Add(Caption("Write Your Query:"));
            var edtQuery = new Editor { HeightRequest = 200 };
            edtQuery.SetBinding(Editor.TextProperty, "ask.msg", BindingMode.TwoWay);
            var queryFrame = Boxed(edtQuery);
            queryFrame.HeightRequest = 200;
            form.Children.Add(queryFrame);

            lblofferdiscount.FontSize = 18;
            lblofferdiscount.TextColor = Color.Red;
            lbloldAmount.TextDecorations = TextDecorations.Strikethrough;
            lbloldAmount.FontSize = 18;
            lbloldAmount.TextColor = Color.Red;
            lblnewAmount.FontSize = 18;
            lblnewAmount.TextColor = Color.Red;
            form.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { lblofferdiscount, lbloldAmount, lblnewAmount }
            });

            var btnPay = new Button
            {
                Text = "Pay & Ask",
                Margin = new Thickness(0, 10, 0, 0),
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#0194F4"),
                FontSize = 18,
                CornerRadius = 15,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center
            };
            btnPay.SetBinding(Button.CommandProperty, "btnSubmit");
            form.Children.Add(btnPay);

            activity.HorizontalOptions = LayoutOptions.Center;
            activity.VerticalOptions = LayoutOptions.Center;

            Content = new Grid
            {
                Children =
                {
                    new ScrollView { Margin = new Thickness(0, 0, 0, 70), Content = form },
                    activity
                }
            };
        }
    }
}
