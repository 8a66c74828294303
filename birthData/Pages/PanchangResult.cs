/*
 * Builds a result screen in code with labelled value cells stacked in a scrolling column, then
 * fills them from fetched data whenever the page appears. Values are never bound; each is copied
 * by hand from a string dictionary into the label whose key has the same name. The appearing
 * handler asks Common for a URL, fetches the dictionary from it and assigns the texts, logging any
 * failure to the console.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Panchang : ContentPage
    {
        /// <summary>
        /// One label per value cell; each is set by the appearing handler from the dictionary entry
        /// of the same name.
        /// </summary>
        private Label lblVikramSamvat, lblSakaSamwat, lblMonth, lblPaksha, lblSunSunrise, lblSunBirth, lblMoonSunrise, lblMoonBirth, lblBhayat, lblBhabhog, lblTithiSunrise, lblTithiEnding, lblTithiBirth, lblNakSunrise, lblNakEnding, lblNakBirth, lblYogaSunrise, lblYogaEnding, lblYogaBirth, lblKaranSunrise, lblKaranEnding, lblKaranBirth;
        private ActivityIndicator activity;

        public Panchang()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler is attached here, so it runs on every appearance of the page, not only the
        /// first.
        /// </summary>
        private void InitializeComponent()
        {
            var textStyle = new Style(typeof(Label));
            textStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
            textStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            textStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });

            var resultStyle = new Style(typeof(Label));
            resultStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 20d });
            resultStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            resultStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });

            var resources = new ResourceDictionary();
            resources.Add("lblText", textStyle);
            resources.Add("lblResult", resultStyle);
            Resources = resources;

            Appearing += ContentPage_Appearing;

            lblVikramSamvat = new Label { Style = resultStyle };
            lblSakaSamwat = new Label { Style = resultStyle };
            lblMonth = new Label { Style = resultStyle };
            lblPaksha = new Label { Style = resultStyle };
            lblSunSunrise = new Label { Style = resultStyle };
            lblSunBirth = new Label { Style = resultStyle };
            lblMoonSunrise = new Label { Style = resultStyle };
            lblMoonBirth = new Label { Style = resultStyle };
            lblBhayat = new Label { Style = resultStyle };
            lblBhabhog = new Label { Style = resultStyle };
            lblTithiSunrise = new Label { Style = resultStyle };
            lblTithiEnding = new Label { Style = resultStyle };
            lblTithiBirth = new Label { Style = resultStyle };
            lblNakSunrise = new Label { Style = resultStyle };
            lblNakEnding = new Label();
            lblNakBirth = new Label { Style = resultStyle };
            lblYogaSunrise = new Label { Style = resultStyle };
            lblYogaEnding = new Label { Style = resultStyle };
            lblYogaBirth = new Label { Style = resultStyle };
            lblKaranSunrise = new Label { Style = resultStyle };
            lblKaranEnding = new Label { Style = resultStyle };
            lblKaranBirth = new Label { Style = resultStyle };

            var rows = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(20)
            };
            rows.Children.Add(CreateRow(
                CreateColumn("Vikram Samvat", lblVikramSamvat, textStyle),
                CreateColumn("Saka Samwat", lblSakaSamwat, textStyle)));
            rows.Children.Add(CreateRow(
                CreateColumn("Month", lblMonth, textStyle),
                CreateColumn("Paksha", lblPaksha, textStyle)));
            rows.Children.Add(CreateRow(
                CreateColumn("Sun At Sunrise", lblSunSunrise, textStyle),
                CreateColumn("Sun At Birth", lblSunBirth, textStyle)));
            rows.Children.Add(CreateRow(
                CreateColumn("Moon At Sunrise", lblMoonSunrise, textStyle),
                CreateColumn("Moon At Birth", lblMoonBirth, textStyle)));
            rows.Children.Add(CreateRow(
                CreateColumn("Bhayat", lblBhayat, textStyle),
                CreateColumn("Bhabhog", lblBhabhog, textStyle)));
            rows.Children.Add(CreateRow(
                CreateColumn("Tithi At Sunrise", lblTithiSunrise, textStyle),
                CreateColumn("Tithi Ending Time", lblTithiEnding, textStyle),
                CreateColumn("Tithi At Birth", lblTithiBirth, textStyle)));
            rows.Children.Add(CreateRow(
                CreateColumn("Nak At Sunrise", lblNakSunrise, textStyle),
                CreateColumn("Nak Ending Time", lblNakEnding, textStyle),
                CreateColumn("Nak At Birth", lblNakBirth, textStyle)));
            rows.Children.Add(CreateRow(
                CreateColumn("Yoga At Sunrise", lblYogaSunrise, textStyle),
                CreateColumn("Yoga Ending Time", lblYogaEnding, textStyle),
                CreateColumn("Yoga At Birth", lblYogaBirth, textStyle)));
            rows.Children.Add(CreateRow(
                CreateColumn("Karan At Sunrise", lblKaranSunrise, textStyle),
                CreateColumn("Karan Ending Time", lblKaranEnding, textStyle),
                CreateColumn("Karan At Birth", lblKaranBirth, textStyle)));

            activity = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            var grid = new Grid();
            grid.Children.Add(rows);
            grid.Children.Add(activity);

            Content = new ScrollView
            {
                Margin = new Thickness(0, 50, 0, 0),
                Content = grid
            };
        }

        /// <summary>
        /// Columns are added left to right in argument order; the rows built below pass two or
        /// three.
        /// </summary>
        private static StackLayout CreateRow(params View[] columns)
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal };
            foreach (var column in columns)
            {
                row.Children.Add(column);
            }
            return row;
        }

        /// <summary>
        /// CenterAndExpand lets the columns of one row share its width evenly.
        /// </summary>
        private static StackLayout CreateColumn(string title, Label value, Style titleStyle)
        {
            var column = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            column.Children.Add(new Label { Text = title, Style = titleStyle });
            column.Children.Add(value);
            return column;
        }

        /// <summary>
        /// Being async void, an exception escaping the try would go unobserved by callers, so all
        /// failures are handled inside.
        /// </summary>
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            try
            {
                var url = await Common.GetPanchangDataUrl();
                Console.WriteLine("Panchang URL: " + url);

                Dictionary<string, string> result = await Common.GetData(url);
                // An absent key throws KeyNotFoundException, so labels assigned before that key
                // get new text and later ones keep their previous text.
                lblNakBirth.Text = result["lblNakBirth"];
                lblNakEnding.Text = result["lblNakEnding"];
                lblNakSunrise.Text = result["lblNakSunrise"];
                lblTithiBirth.Text = result["lblTithiBirth"];
                lblTithiEnding.Text = result["lblTithiEnding"];
                lblTithiSunrise.Text = result["lblTithiSunrise"];
                lblVikramSamvat.Text = result["lblVikramSamvat"];
                lblSakaSamwat.Text = result["lblSakaSamwat"];
                lblMonth.Text = result["lblMonth"];
                lblPaksha.Text = result["lblPaksha"];
                lblYogaBirth.Text = result["lblYogaBirth"];
                lblYogaEnding.Text = result["lblYogaEnding"];
                lblYogaSunrise.Text = result["lblYogaSunrise"];
                lblKaranBirth.Text = result["lblKaranBirth"];
                lblKaranEnding.Text = result["lblKaranEnding"];
                lblKaranSunrise.Text = result["lblKaranSunrise"];
                lblSunSunrise.Text = result["lblSunSunrise"];
                lblSunBirth.Text = result["lblSunBirth"];
                lblMoonSunrise.Text = result["lblMoonSunrise"];
                lblMoonBirth.Text = result["lblMoonBirth"];
                lblBhabhog.Text = result["lblBhabhog"];
                lblBhayat.Text = result["lblBhayat"];

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }
    }
}
