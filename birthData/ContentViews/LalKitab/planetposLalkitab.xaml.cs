/*
 * Fills a per-planet table from chart data. The constructor decodes six JSON-encoded flag values
 * from the dictionary. It then loops over ten planets, setting each planet's name and colour on a
 * named label and adding text cells to the grid. Those cells come from checking the planet's house
 * against per-house lookup tables. The dictionary must hold all six keys, and the chart needs an
 * entry for every planet index.
 */
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews.Lalkitab
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class planetposLalkitab : ContentView
	{
		String[] arrplnames;
		birthdata bd;
		public planetposLalkitab(Dictionary<string, string> dict, List<Dictionary<string, string>> chart, string heading)
		{
			InitializeComponent();
			arrplnames = clsAstroCalc.getPlanetNames();
			Boolean andheGrah = false;
			Boolean ratdhanGrah = false;
			Boolean dharmigrah = false;
			Boolean muqablekgrah = false;
			Boolean takravkegrah = false;
			Boolean soyahuagrah = false;

			var andheGrahStr = dict["andheGrah"];
			var ratandhgrahStr = dict["ratandhgrah"];
			var dharmigrahStr = dict["dharmigrah"];
			var muqablekgrahStr = dict["muqablekgrah"];
			var takravkegrahStr = dict["takravkegrah"];
			var soyahuagrahStr = dict["soyahuagrah"];

			// Only cell [0,0] decides each flag; cells [0,1] and [0,2] hold planet indices that
			// are later compared as strings.
			var arrandheGrah = JsonConvert.DeserializeObject<string[,]>(andheGrahStr);
			if (arrandheGrah[0, 0] == "true")
			{
				andheGrah = true;
			}
			var arrratdhanGrah = JsonConvert.DeserializeObject<string[,]>(ratandhgrahStr);
			if (arrratdhanGrah[0, 0] == "true")
			{
				ratdhanGrah = true;
			}
			var arrdharmigrah = JsonConvert.DeserializeObject<string[,]>(dharmigrahStr);
			if (arrdharmigrah[0, 0] == "true")
			{
				dharmigrah = true;
			}
			var arrmuqablekgrah = JsonConvert.DeserializeObject<string[,]>(muqablekgrahStr);
			if (arrmuqablekgrah[0, 0] == "true")
			{
				muqablekgrah = true;
			}
			// The takravke flag is set when the dictionary has any entry; the soyahua flag is set
			// when the array is non-null, which a JSON null would not give.
			var arrtakravkegrah = JsonConvert.DeserializeObject<Dictionary<int, string>>(takravkegrahStr);
			var arrsoyahuagrah = JsonConvert.DeserializeObject<int[]>(soyahuagrahStr);

			if (arrtakravkegrah.Count > 0)
			{
				takravkegrah = true;
			}
			if (arrsoyahuagrah != null)
			{
				soyahuagrah = true;
			}

			for(int i=0;i<10; i++)
			{
				Label lbl = (Label)this.FindByName("lbl" + i);
				lbl.Text = arrplnames[i];
				lbl.TextColor = lbl.TextColor = clsGen.getPlanetColor(i.ToString());
				// FirstOrDefault yields null when no chart row matches, and indexing it throws;
				// house is 1-based, so house 5 reads index 4 of each table.
				int house = Convert.ToInt16(chart.FirstOrDefault(x => x["Planets"] == i.ToString())["House"]);
				String rashiname = clsAstroCalc.unitsMap[house - 1];
				setLabel(rashiname, i + 1, 1);
				// Planet 0 gets only its name and unitsMap cell; columns 3–8 start with planet 1.
				if(i>0)
				{
					int[][] arrrashiMalikGrah = clsLalkitab.arrrashiMalikGrah;
					var malik = arrrashiMalikGrah.SelectMany(row => row, (row, value) => new { row, value }).Where(a => a.value == i).Select(a => a.row).ToArray();
					if(clsLalkitab.arrGrahPakkeGhar[house - 1].Contains(i))
					{
						setLabel("Yes", i + 1, 3);
					}
					if (muqablekgrah && (arrmuqablekgrah[0, 1] == i.ToString() || arrmuqablekgrah[0, 2] == i.ToString()))
					{
						setLabel("Yes", i + 1, 4);
					}
					if (dharmigrah && arrdharmigrah[0, 1] == i.ToString())
					{
						setLabel("Yes", i + 1, 5);
					}
					if (soyahuagrah && arrsoyahuagrah.Contains(i))
					{
						setLabel("Yes", i + 1, 6);
					}
					if (clsLalkitab.arrrashineechGrah[house - 1].Contains(i))
					{
						setLabel("Deb.", i + 1, 7);
					}
					if (clsLalkitab.arrrashiucchGrah[house - 1].Contains(i))
					{
						setLabel("Exal.", i + 1, 7);
					}
					// Column 8 is filled for every planet 1–9: Lucky only when the house's entry
					// equals this planet.
					if(clsLalkitab.arrKismat[house-1] == i)
					{
						setLabel("Lucky", i + 1, 8);
					}
					else
					{
						setLabel("Unlucky", i + 1, 8);
					}
				}
			}
		}
		/// <summary>
		/// Adds a new centred label at the grid cell each call, so two calls on one cell stack
		/// labels.
		/// </summary>
		private void setLabel(String str, int row, int col)
		{
			Label lbl = new Label() { Text = str, HorizontalTextAlignment = TextAlignment.Center};
			Grid.SetRow(lbl, row);
			Grid.SetColumn(lbl, col);
			grid.Children.Add(lbl);
		}
	}
}
