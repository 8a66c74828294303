/*
 * Fills a twelve-box chart from planet records: each record's "Rashi" (0–11) selects a FlexLayout
 * named flx1–flx12, and its "Planets" index picks a name from arrplnts for a colored label there.
 * The constructor sets the heading and loads arrplnts before LoadChart runs, which setPlanets
 * needs.
 */
using birthData.Gen_Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SouthChart : ContentView
	{
		public delegate void DrawImageHandler(Action<byte[]> action);
		public DrawImageHandler OnDrawing;

		public bool useSmallFont = false;

		private string[] arrplnts;

		public SouthChart(List<Dictionary<string, string>> lst, string Heading = "", Models.Tooltype charttype = Models.Tooltype.lagnachart, bool smallfont = false)
		{
			InitializeComponent();
			useSmallFont = smallfont;

			lblTransitChart.TextColor = clsGen.headingColor;

			if (charttype == Models.Tooltype.lagnachart)
			{ var lagna = Convert.ToInt32(lst[0]["Rashi"]); }
			if (!string.IsNullOrEmpty(Heading))
			{
				lblTransitChart.Text = Heading;
			}
			else
			{
				lblTransitChart.IsVisible = false;
			}
			arrplnts = AstroClasses.clsAstroCalc.getPlanetNames(true);
			LoadChart(lst);
		}

		private void LoadChart(List<Dictionary<string, string>> lst)
		{
			int i = 0;
			// Rashi "3" lands in flx4 because setPlanets gets i + 1; records whose Rashi is
			// outside "0"–"11" are never placed.
			while (i < 12)
			{
				var lstplanets = new List<string>();
				var flt = (from px in lst
						   where px["Rashi"] == i.ToString() select px).ToList();
				flt.ForEach(delegate (Dictionary<string, string> xp)
				{
					lstplanets.Add(xp["Planets"]);
				});
				try
				{
					// Empty houses are skipped, leaving their layouts blank.
					if (lstplanets.Count > 0)
					{
						setPlanets(i + 1, lstplanets.ToArray());
					}
				}
				catch (Exception ex)
				{ }
				i++;
			}
		}

		private void setPlanets(int i, string[] arr)
		{
			var flx = (FlexLayout)FindByName("flx" + i.ToString());
			foreach (var s in arr)
			{
				// The "Planets" string must parse as an index into arrplnts; the same string also
				// selects the label color.
				Label lbl = new Label
				{
					Text = arrplnts[Convert.ToInt32(s)],					
					Margin = new Thickness(2, 0, 2, -5),
					TextColor = clsGen.getPlanetColor(s)
				};
				if (useSmallFont) lbl.FontSize = 12;
				flx.Children.Add(lbl);
			}
		}
	}
}
