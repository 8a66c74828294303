/*
 * Fills the dasha table of DashaView from the nested period arrays mahaDasha, antarDasha,
 * pratyantarDasha and sookshamDasha, and handles the view's tap, Previous and search events. At
 * every level column 0 holds a planet code and column 1 holds that period's end date. Start dates
 * are rebuilt by carrying each row's end forward as the next row's start, beginning from bd's
 * fields or from the end of the enclosing period. The Plot and Find methods write one table row
 * per sub-period through FindtbAndSetText under names such as MD1, Start1 and End1, and mark rows
 * with highlightRow, HeighlightDOB and HeighlightCurrent. The tap and Previous handlers set the
 * shared fields currentPlottedDasha, mdindex, antrindex and pantarindex and then call PlotDasha.
 * The Comb methods run the same lookups without touching the grid and hand dashaFound results back
 * to the search popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Popups;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
    public partial class DashaView : ContentView
    {
        #region "Functions"
        /// <summary>
        /// Used to find prayantar dasha and antar dasha plpanet for any date in any year as it is generic function it need to handle some display stuff prior to that.
        /// </summary>
        void FindPrtyAntarDasha(DateTime dt, bool currentDasha = false)
        {
            // The AD and PD columns and their headers are opened before any lookup, so they stay
            // visible even when dt matches no period and the method returns early.
            colAD.Width= new GridLength(70);
            colPD.Width = new GridLength(70);
            lblHAD.IsVisible = true;
            lblHPD.IsVisible = true;
            



            // dim2, the length of pratyantarDasha's second dimension, sets how many sub-period
            // rows are written under one antar.
            string[,,,] arr = pratyantarDasha;
            int dim2 = arr.GetLength(1);
            //find Mahadasha 
            int index = -1;
            int indexAntar = -1;
            // sdate starts as bd's Date, Month and Year joined with slashes. After each row that
            // does not contain dt it takes that row's end, so when a loop breaks it holds the
            // start of the matching period.
            string sdate = bd.Date + "/" + bd.Month + "/" + bd.Year;
            string Edate = "";
         

            // dt must fall inside one of the nine mahadashas. Otherwise index stays -1 and the
            // table stays as it was.
            for (int i = 0; i < 9; i++)
            {
                Edate = mahaDasha[i, 1];
                // A mahadasha starts where the previous row ends. For example, if dt falls in the
                // third row, i = 2 and sdate then equals mahaDasha[1, 1].
                if (clsGen.dateFallsBetween(dt, clsGen.converttoDatetime(sdate, "0:0:0"), clsGen.converttoDatetime(Edate, "0:0:0")))
                {
                    index = i;
                    // Only with currentDasha set is the found row copied into mdindex, so the
                    // navigation state follows the date. A plain lookup leaves the shared indexes
                    // untouched.
                    if (currentDasha == false)
                        break;
                    mdindex = i;
                    break;
                }
                sdate = Edate;
            }
            if (index < 0)
                return;

            //find Antardasha Index 

            for (int i = 0; i < 9; i++)
            {
               // The antar search reuses sdate, which now holds the start of the found mahadasha,
               // so the first antar starts where its mahadasha starts.
               Edate = antarDasha[index, i, 1];
                if (clsGen.dateFallsBetween(dt, clsGen.converttoDatetime(sdate, "0:0:0"), clsGen.converttoDatetime(Edate, "0:0:0")))
                {
                    indexAntar = i;
                    if (currentDasha == false)
                        break;
                    antrindex = i;
                    break;
                }
                sdate = Edate;
            }

            int MD, AD;
            string dt1;
            // The planet codes are read once. Every table row repeats the same MD and AD planet,
            // and only the PD planet changes from row to row.
            MD = getDashaPLName(System.Convert.ToInt16(mahaDasha[index, 0]));
            AD = getDashaPLName(System.Convert.ToInt16(antarDasha[index, indexAntar, 0]));
            // dt1 holds the start of the found antar, reformatted as dd-MM-yyyy, and becomes the
            // Start text of row 1.
            dt1 = clsGen.converttoDatetime(sdate, "0:0:0").ToString("dd-MM-yyyy");
            for (int k = 0; k < dim2; k++)
            {
                FindtbAndSetText("MD" + (k + 1).ToString(), GetPlnameWithSignification(MD, "stakMD" + (k + 1).ToString()), true, true);
                FindtbAndSetText("AD" + (k + 1).ToString(), GetPlnameWithSignification(AD, "stakAD" + (k + 1).ToString()) , true, true);
                int PP;
                PP = getDashaPLName(System.Convert.ToInt16(arr[index, indexAntar, k, 0]));
                FindtbAndSetText("PD" + (k + 1).ToString(), GetPlnameWithSignification(PP ,"stakPD" + (k + 1).ToString()) , true, true);
                
                FindtbAndSetText("Start" + (k + 1).ToString(), dt1);
                string temp = dt1;
                // Each row's end is parsed with Convert.ToDateTime, which follows the current
                // culture, and is then kept as the next row's start, so Start(k + 2) always equals
                // End(k + 1).
                dt1 = System.Convert.ToDateTime(arr[index, indexAntar, k, 1]).ToString("dd-MM-yyyy");
                // The row whose span contains dt gets the highlight box, and with currentDasha its
                // position is also stored in pantarindex.
                if (clsGen.dateFallsBetween(dt, clsGen.converttoDatetime(temp, "0:0:0"), clsGen.converttoDatetime(dt1, "0:0:0")))
                {
                    if (currentDasha)
                        pantarindex = k;
                    highlightRow(k + 1);
                }
                // Both highlight helpers get this row's own start and end strings and its grid row
                // number k + 1.
                HeighlightDOB(temp, dt1, k + 1);
                HeighlightCurrent(temp, dt1, k + 1);
                FindtbAndSetText("End" + (k + 1).ToString(), dt1);

            }
        }
     
        /// <summary>
        /// Used to find sooksham dasha and current dasha chain to passed date
        /// </summary>
        void findSooksham(DateTime dt)
        {
            // The sookshma table shows MD, AD and PD beside each SD row, so all three extra
            // columns and headers are opened here.
            colAD.Width = new GridLength(70);
            colPD.Width = new GridLength(70);
            colSD.Width = new GridLength(70);
            
            lblHAD.IsVisible = true;
            lblHPD.IsVisible = true;
            lblHSD.IsVisible = true;
            
            

            // The row count is taken from sookshamDasha's second dimension.
            int dim2 = sookshamDasha.GetLength(1);
            int index = -1;
            int indexAntar = -1;
            int indexPrty = -1;
            // The start is carried as in FindPrtyAntarDasha. Each search ends with sdate holding
            // the start of the found period, and that value seeds the next, narrower search.
            string sdate = bd.Date + "/" + bd.Month + "/" + bd.Year;
            string Edate = "";


            // As in FindPrtyAntarDasha, a dt outside every period leaves index at -1, and the table
            // stays as it was.
            for (int i = 0; i < 9; i++)
            {
                Edate = mahaDasha[i, 1];
                if (clsGen.dateFallsBetween(dt, clsGen.converttoDatetime(sdate, "0:0:0"), clsGen.converttoDatetime(Edate, "0:0:0")))
                {
                    index = i;
                    break;
                }
                sdate = Edate;
            }
            if (index < 0)
                return;

            //find Antardasha Index 

            for (int i = 0; i < 9; i++)
            {
                Edate = antarDasha[index, i, 1];
                if (clsGen.dateFallsBetween(dt, clsGen.converttoDatetime(sdate, "0:0:0"), clsGen.converttoDatetime(Edate, "0:0:0")))
                {
                    indexAntar = i;
                    break;
                }
                sdate = Edate;
            }
            // The third search narrows to the pratyantar inside the found antar. Afterwards sdate
            // is that pratyantar's start, and dt1 takes it as the first sookshma row's start.
            for (int i = 0; i < 9; i++)
            {
                Edate = pratyantarDasha[index, indexAntar, i, 1];
                if (clsGen.dateFallsBetween(dt, clsGen.converttoDatetime(sdate, "0:0:0"), clsGen.converttoDatetime(Edate, "0:0:0")))
                {
                    indexPrty= i;
                    break;
                }
                sdate = Edate;
            }



            // There is no currentDasha flag here, so a sookshma lookup never changes mdindex,
            // antrindex or pantarindex.
            int MD, AD,PD,SD;
            string dt1;
            MD = getDashaPLName(System.Convert.ToInt16(mahaDasha[index, 0]));
            AD = getDashaPLName(System.Convert.ToInt16(antarDasha[index, indexAntar, 0]));
            PD = getDashaPLName(System.Convert.ToInt16 (pratyantarDasha[index, indexAntar,indexPrty, 0]));
            dt1 = clsGen.converttoDatetime(sdate, "0:0:0").ToString("dd-MM-yyyy");
            for (int k = 0; k < dim2; k++)
            {
                FindtbAndSetText("MD" + (k + 1).ToString(), GetPlnameWithSignification(MD , "stakMD" + (k + 1).ToString()) , true, true);
                FindtbAndSetText("AD" + (k + 1).ToString(), GetPlnameWithSignification(AD , "stakAD" + (k + 1).ToString()), true, true);
                FindtbAndSetText("PD" + (k + 1).ToString(), GetPlnameWithSignification(PD , "stakPD" + (k + 1).ToString()), true, true);
                
                int SP;
                SP = getDashaPLName(System.Convert.ToInt16( sookshamDasha[index,indexAntar,indexPrty, k, 0]));
                FindtbAndSetText("SD" + (k + 1).ToString(), GetPlnameWithSignification(SP , "stakSD" + (k + 1).ToString()), true, true);
                FindtbAndSetText("Start" + (k + 1).ToString(), dt1);
                string temp = dt1;
                // Row ends come from column 1 of the five-dimensional sookshamDasha array and
                // carry forward as the next row's start.
                dt1 = System.Convert.ToDateTime(sookshamDasha[index,indexAntar,indexPrty ,k, 1]).ToString("dd-MM-yyyy");
                if (clsGen.dateFallsBetween(dt, clsGen.converttoDatetime(temp, "0:0:0"), clsGen.converttoDatetime(dt1, "0:0:0")))
                {
                        highlightRow(k + 1);
                }
                HeighlightDOB(temp, dt1, k + 1);
                HeighlightCurrent(temp, dt1, k + 1);
                FindtbAndSetText("End" + (k + 1).ToString(), dt1);

            }
        }
        /// <summary>
        /// highlight row 
        /// </summary>
        void highlightRow(int i)
        {
           
            // The list is emptied before the new box is added, so after each call lstboxview holds
            // only the newest box.
            lstboxview.Clear();
            
            // A span of 6 covers every table column. Callers pass k + 1, so data rows start at
            // grid row 1.
            BoxView r = new BoxView() { Color = Color.FromHex("#e7ff89")};
            lstboxview.Add(r);
            Grid.SetRow(r, i);
            Grid.SetColumn(r, 0);
            Grid.SetColumnSpan(r, 6);
            mainGrid.Children.Add(r);
            // LowerChild moves the box to the back of mainGrid's children, so the row's labels are
            // drawn over the coloured band.
            mainGrid.LowerChild(r);
        }

        void addremoveRectangles(int row,bool removeonly=false)
        {
        }

        void addremoveRectangle(int row,bool removeonly=false)
        {
        }
        void addremoveRectangle(int row, string name, bool removeonly = false)
        {
        }
        /// <summary>
        /// Plot just maha dasha and highlight tapped planet
        /// </summary>
        void PlotMahaDasha(int index)     //Where index is the plname 
        {
            reInitialzevales();
            // index is a planet code. It is mapped with getDashaPLName in the same way as each
            // row's column 0, so the comparison inside the loop works on mapped values.
            int pIndex1 = getDashaPLName(index);
            string[,] arr = mahaDasha;
            string sdate = bd.Date + "/" + bd.Month + "/" + bd.Year;
            int dim1 = arr.GetLength(0);
            // Only dim1 - 1 rows are written, so the last mahaDasha row never appears. For
            // example, with dim1 = 10, i runs from 0 to 8.
            for (int i = 0; i < dim1 - 1;  i++) //20-feb report shows 8 mahadasha
            {
                //if dim = 6 then i= 0 to 4
                int pIndex2 = getDashaPLName(System.Convert.ToInt16(arr[i, 0]));
                FindtbAndSetText("MD" + (i + 1).ToString(),GetPlnameWithSignification(pIndex2 , "stakMD" + (i + 1).ToString()), true, true);
                if (pIndex2 == pIndex1)
                {
                    addremoveRectangles(i + 1);
                }
                // Row 1's Start is the slash-joined string built from bd. Every later Start is the
                // previous row's end, reformatted as dd-MM-yyyy.
                FindtbAndSetText("Start" + (i + 1).ToString(), sdate);
                string temp = sdate;
                sdate = System.Convert.ToDateTime(arr[i, 1]).ToString("dd-MM-yyyy");
                HeighlightDOB(temp, sdate, i + 1);
                HeighlightCurrent(temp, sdate, i + 1);
                FindtbAndSetText("End" + (i + 1).ToString(), sdate);
            }
        }
        /// <summary>
        /// index and index2 arrive as planet codes, not row numbers. The first loop replaces index
        /// with the first mahaDasha row whose mapped planet matches. index2 is only compared with
        /// each antar's planet, and passing highhlight as false writes the rows without a highlight
        /// box.
        /// </summary>
        void PlotAntarDasha(int index, int index2, bool highhlight = true)
        {
            colAD.Width= new GridLength(70);
            lblHAD.IsVisible = true;
            setHeading(3);
            string[,,] arr = antarDasha;
            int dim2;
            dim2 = arr.GetLength(1);
            int pIndex1 = getDashaPLName(index); //mdindex element
            int pIndex2;
            string sdate;
            int pIndex3;
            for (int i = 0; i < 9; i++)
            {
                int pIndex4 = getDashaPLName(System.Convert.ToInt16(mahaDasha[i, 0]));
                if (pIndex1 == pIndex4)  //1st element of tapped mahadash is equal to selected mahadasha
                {
                    index = i;
                    break;
                }
            }

            // The first antar of a mahadasha starts where the previous mahadasha ends. Row 0 has
            // no previous row, so its Start shows a dash. For example, index = 3 takes its start
            // from mahaDasha[2, 1].
            sdate = (index == 0 ? "-" : System.Convert.ToDateTime(mahaDasha[index - 1, 1]).ToString("dd-MM-yyyy"));
            pIndex3 = getDashaPLName(index2);

            for (int i = 0; i < dim2; i++)
            {
                // The MD cell repeats the same planet on every row because all of these antars
                // belong to one mahadasha.
                FindtbAndSetText("MD" + (i + 1).ToString(), GetPlnameWithSignification(pIndex1 , "stakMD" + (i + 1).ToString()), true, true);
                pIndex2 = getDashaPLName(System.Convert.ToInt16(arr[index, i, 0]));
                if (pIndex2 == pIndex3) //2nd element of tapped Antardash is equal to selected antardasha
                {
                    if (highhlight)
                    {
                        highlightRow(i + 1);
                    }
                }
                FindtbAndSetText("AD" + (i + 1).ToString(), GetPlnameWithSignification(pIndex2 ,"stakAD" + (i + 1).ToString()) , true, true);
                FindtbAndSetText("Start" + (i + 1).ToString(), sdate);

                string temp = sdate;
                sdate = System.Convert.ToDateTime(arr[index, i, 1]).ToString("dd-MM-yyyy");
                HeighlightDOB(temp, sdate, i + 1);
                HeighlightCurrent(temp, sdate, i + 1);
                FindtbAndSetText("End" + (i + 1).ToString(), sdate);
            }


        }


        #endregion

        #region "Events"
        /// <summary>
        /// This header handler sets depth -1 and mdindex 0. The next three handlers set depths 0, 1
        /// and 2 and each zero one index field, so a header tap restarts that depth from its first
        /// period.
        /// </summary>
        private void md_Tapped(object sender, EventArgs e)
        {
            currentPlottedDasha = -1;
            mdindex = 0;
            PlotDasha();
        }
        private void ad_tapped(object sender, EventArgs e)
        {
            currentPlottedDasha = 0;
            antrindex = 0;
            PlotDasha();
        }
        private void Pd_tapped(object sender, EventArgs e)
        {
            currentPlottedDasha = 1;
            pantarindex = 0;
            PlotDasha();
        }
        private void Sd_tapped(object sender, EventArgs e)
        {
            currentPlottedDasha = 2;
            sookshmantr = 0;
            PlotDasha();
        }

        /// <summary>
        /// replot the dasha on checken / unchcked changed event
        /// </summary>
        private void chkboxsign_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            PlotCurrentDasha();
        }
        /// <summary>
        /// Steps back one period at the current depth, borrowing from the level above like a
        /// counter. At depth 2 with mdindex 3, antrindex 0 and pantarindex 0, the result is mdindex
        /// 2, antrindex 8 and pantarindex 8, which is the last of nine sub-periods under the
        /// previous parent.
        /// </summary>
        private void btnPrevious_Clicked(object sender, EventArgs e)
        {
            
            // At depth -1 nothing changes and PlotDasha is not called.
            if (currentPlottedDasha >= 0)
            {
                if (currentPlottedDasha == 2)
                {
                    if (pantarindex > 0)
                        pantarindex = pantarindex - 1;
                    else if (antrindex > 0)
                    {
                        antrindex = antrindex - 1; pantarindex = 8;
                    }
                    else if (mdindex > 0)
                    {
                        mdindex =mdindex-1;
                        antrindex = 8;
                        pantarindex = 8;
                    }
                }
                // The depth blocks are separate ifs, but only one of them runs because
                // currentPlottedDasha is not changed inside them.
                if(currentPlottedDasha == 1)
                {
                    if (antrindex > 0)
                        antrindex = antrindex - 1;
                    else if(mdindex>0)
                    {
                        mdindex=mdindex-1;
                        antrindex = 8;
                    }
                }
                if(currentPlottedDasha == 0)
                {
                    if(mdindex>0)
                        mdindex = mdindex - 1;
                }
                
                // When every index is already 0, no index moves, but the table is still redrawn.
                PlotDasha();
            }
        }

        /// <summary>
        /// The popup is stored in the shared popup field so that searchCombinational can read its
        /// plindex values while it is still open. The handler is attached only after PushAsync
        /// completes.
        /// </summary>
        private async void search_Clicked(object sender, EventArgs e)
        {
            popup = new popupDashaSearch(false);


            await PopupNavigation.Instance.PushAsync(popup, true);
            popup.combinationalsearch += searchCombinational;
            // Execution waits here until PopupClosedTask completes. Only then are blnSearch,
            // searchType and the search values read.
            var result = await popup.PopupClosedTask;

            // PopAllAsync is not awaited, so the search below starts while the popup stack is
            // still being cleared.
            PopupNavigation.PopAllAsync(true);
            if (popup.blnSearch)
            {
                clearAllRectangle();
                // searchType 0 searches by popup.searchdt and searchType 1 by up to four planet
                // indexes. Any other value does nothing more once the rectangles are cleared.
                if (popup.searchType == 0)
                {
                    searchbyDate(popup.searchdt);
                }
                else if (popup.searchType == 1)
                {
                    addremoveRectangle(0, true);
                    ClearstackChilderns();
                    searchbyPL(popup.plindex1, popup.plindex2, popup.plindex3, popup.plindex4);
                }
            }
        }
        /// <summary>
        /// This runs on the popup's combinationalsearch event, and its results go back to the same
        /// popup through popup.lstdasha.
        /// </summary>
        void searchCombinational(object sender, EventArgs e)
        {
            searchCombination(popup.plindex1, popup.plindex2, popup.plindex3, popup.plindex4);
        }
        //Plot antar dasha and prashant dasha 
        void PlotPrtyAntarDasha(int index1, int index2, int index3)
        {

            // All three arguments are planet codes. The two loops below turn index1 into a
            // mahaDasha row and index2 into an antar row inside it, while index3 only chooses
            // which pratyantar row is highlighted.
            colAD.Width= new GridLength(70);
            colPD.Width = new GridLength(70);
            lblHAD.IsVisible = true;
            lblHPD.IsVisible = true;
            setHeading(3);
            string[,,,] arr = pratyantarDasha;
            int dim2 = arr.GetLength(1);
            int pIndex1 = getDashaPLName(index1);
            int pIndex2 = getDashaPLName(index2);
            string sdate;
            int pIndex3;
            for (int i = 0; i < 9; i++)
            {
                int pIndex4 = getDashaPLName(System.Convert.ToInt16(mahaDasha[i, 0]));
                if (pIndex1 == pIndex4)
                {
                    index1 = i;
                    break;
                }
            }

            for (int i = 0; i < 9; i++)
            {
                int pIndex4 = getDashaPLName(System.Convert.ToInt16(antarDasha[index1, i, 0]));
                if (pIndex2 == pIndex4)
                {
                    index2 = i;
                    break;
                }
            }
            // The first pratyantar starts at the end of the previous antar in the same mahadasha,
            // and shows a dash when the antar is row 0. For example, index2 = 4 reads
            // antarDasha[index1, 3, 1].
            sdate = (index2 == 0 ? "-" : System.Convert.ToDateTime(antarDasha[index1, index2 - 1, 1]).ToString("dd-MM-yyyy"));
            pIndex3 = getDashaPLName(index3);
			for (int i = 0; i < dim2; i++)
            {
                FindtbAndSetText("MD" + (i + 1).ToString(), GetPlnameWithSignification(pIndex1 , "stakMD" + (i + 1).ToString()), true, true);
                FindtbAndSetText("AD" + (i + 1).ToString(), GetPlnameWithSignification(pIndex2 , "stakAD" + (i + 1).ToString()), true, true);
                int tempInt = getDashaPLName(System.Convert.ToInt16(arr[index1, index2, i, 0]));
                FindtbAndSetText("PD" + (i + 1).ToString(), GetPlnameWithSignification(tempInt, "stakPD" + (i + 1).ToString()), true, true);
                // Every row whose planet equals pIndex3 is passed to highlightRow, and lstboxview
                // keeps only the newest of those boxes.
                if (tempInt == pIndex3)
                {
                    highlightRow(i + 1);
                }

                FindtbAndSetText("Start" + (i + 1).ToString(), sdate);
                string temp = sdate;
                sdate = System.Convert.ToDateTime(arr[index1, index2, i, 1]).ToString("dd-MM-yyyy");
                HeighlightDOB(temp, sdate, i + 1);
                HeighlightCurrent(temp, sdate, i + 1);
                FindtbAndSetText("End" + (i + 1).ToString(), sdate);

            }
        }
        //Plot sooksham antar dasha 
        void PlotSooksham(int index1, int index2, int index3, int index4)
        {

            // This follows the lookup chain of PlotPrtyAntarDasha with one more level. index1 to
            // index3 become row numbers one level at a time, each search using the row found by
            // the one before, and index4 only selects the highlighted SD row.
            colAD.Width= new GridLength(70);
            colPD.Width = new GridLength(70);
            colSD.Width = new GridLength(70);
            lblHAD.IsVisible = true;
            lblHPD.IsVisible = true;
            lblHSD.IsVisible = true;
            int pIndex1 = getDashaPLName(index1);
            int pIndex2 = getDashaPLName(index2);
            int pIndex3 = getDashaPLName(index3);
            int pIndex4 = getDashaPLName(index4);
            string[,,,,] arr = sookshamDasha;
            int dim2 = arr.GetLength(1);
            for (int i = 0; i < 9; i++)
            {
                int pIndex5 = getDashaPLName(System.Convert.ToInt16(mahaDasha[i, 0]));
                if (pIndex1 == pIndex5)
                {
                    index1 = i;
                    break;
                }
            }
            for (int i = 0; i < 9; i++)
            {
                int pIndex5 = getDashaPLName(System.Convert.ToInt16(antarDasha[index1, i, 0]));
                if (pIndex2 == pIndex5)
                {
                    index2 = i;
                    break;
                }
            }
            for (int i = 0; i < 9; i++)
            {
                int pIndex5 = getDashaPLName(System.Convert.ToInt16(pratyantarDasha[index1, index2, i, 0]));
                if (pIndex3 == pIndex5)
                {
                    index3 = i;
                    break;
                }
            }
            string sdate;
            // A dash is shown when the pratyantar is the first of its antar. Otherwise the start
            // is the previous pratyantar's end.
            sdate = (index3 == 0 ? "-" : System.Convert.ToDateTime(pratyantarDasha[index1, index2, index3 - 1, 1]).ToString("dd-MM-yyyy"));

            for (int i = 0; i < dim2; i++)
            {
                FindtbAndSetText("MD" + (i + 1).ToString(), GetPlnameWithSignification(pIndex1 , "stakMD" + (i + 1).ToString()), true, true);
                FindtbAndSetText("AD" + (i + 1).ToString(), GetPlnameWithSignification(pIndex2 , "stakAD" + (i + 1).ToString()), true, true);
                FindtbAndSetText("PD" + (i + 1).ToString(), GetPlnameWithSignification(pIndex3 , "stakPD" + (i + 1).ToString()), true, true);
                int tempInt = getDashaPLName(System.Convert.ToInt16(arr[index1, index2, index3, i, 0]));
                FindtbAndSetText("SD" + (i + 1).ToString(), GetPlnameWithSignification(tempInt ,"stakSD" + (i + 1).ToString()), true, true);
                if (tempInt == pIndex4)
                {
                    highlightRow(i + 1);
                }
                FindtbAndSetText("Start" + (i + 1).ToString(), sdate);
                string temp = sdate;
                sdate = System.Convert.ToDateTime(arr[index1, index2, index3, i, 1]).ToString("dd-MM-yyyy");
                HeighlightDOB(temp, sdate, i + 1);
                HeighlightCurrent(temp, sdate, i + 1);
                FindtbAndSetText("End" + (i + 1).ToString(), sdate);

            }
        }
        //Highlight and plot the dasha 
        private void MahaDasha_Tapped(object sender, EventArgs e)
        {
       
            // The tapped label's ClassId holds its row index as text, and a non-numeric ClassId
            // makes Convert.ToInt32 throw a FormatException.
            int index = Convert.ToInt32(((Label)sender).ClassId);
            indexDasha = 0;
            // indexDasha is set to 0 just above, so only currentPlottedDasha decides the branch.
            // At -1 the tapped row becomes mdindex and the depth moves to 0. At 0, 1 or 2 the
            // depth returns to 0 and mdindex is kept.
            if (indexDasha == 0 && currentPlottedDasha == -1)
            {
                mdindex = index;
                currentPlottedDasha = 0;
            }
            else if ((indexDasha == 0 && currentPlottedDasha == 0) || (indexDasha == 0 && currentPlottedDasha == 1) || (indexDasha == 0 && currentPlottedDasha == 2))
            {
                currentPlottedDasha = 0;
            }

            PlotDasha();
        }
        private void AntarDasha_Tapped(object sender, EventArgs e)
        {
            // At depth 0 the tapped row becomes antrindex and the depth moves to 1. At depth 1 or
            // 2 the depth becomes 1 and antrindex is kept. At -1 only the redraw runs.
            int index = Convert.ToInt32(((Label)sender).ClassId);
            indexDasha = 1;
            if (indexDasha == 1 && currentPlottedDasha == 0)
            {
                antrindex = index;
                currentPlottedDasha = 1;
            }
            else if ((indexDasha == 1 && currentPlottedDasha == 1) || (indexDasha == 1 && currentPlottedDasha == 2))
            {
                currentPlottedDasha = 1;
            }
            PlotDasha();
        }
        private void PrytAntarDasha_Tapped(object sender, EventArgs e)
        {
            // At depth 1 the tapped row becomes pantarindex and the depth moves to 2. PlotDasha
            // runs in every case.
            int index = Convert.ToInt32(((Label)sender).ClassId);
            indexDasha = 2;
            if (indexDasha == 2 && currentPlottedDasha == 1)
            {
                pantarindex = index;
                currentPlottedDasha = 2;
            }
            else if (indexDasha == 1 && currentPlottedDasha == 2)
            {
                currentPlottedDasha = 2;
            }
            PlotDasha();
        }
        private void SookshamDasha_Tapped( object sender, EventArgs e)
        {
        }
        /// <summary>
        /// A negative planet index means any, and the deepest non-negative argument chooses the
        /// search depth. For example, (-1, 2, -1, -1) runs CombAntarDasha1 over all nine mahadasha
        /// values. A search that sets only mdpl matches no branch and sends an empty list.
        /// </summary>
        private void searchCombination(int mdpl, int adpl, int pdpl, int sdpl)
        {
            List<dashaFound> lstresults = new List<dashaFound>();
            if (sdpl >= 0)
            {
                lstresults.AddRange(CombSooksham1(mdpl, adpl, pdpl, sdpl));
            }
            else if (pdpl >= 0 && sdpl < 0)
            {
                lstresults.AddRange(CombPrtyAntarDasha1(mdpl, adpl, pdpl));
            }
            else if (adpl >= 0 && pdpl < 0)
            {
                lstresults.AddRange(CombAntarDasha1(mdpl, adpl));
            }
            // The JSON round trip builds a new ObservableCollection of new dashaFound objects for
            // the popup. Entries that were null because no period matched stay null.
            string json = JsonConvert.SerializeObject(lstresults);
            popup.lstdasha = JsonConvert.DeserializeObject<ObservableCollection<dashaFound>>(json);
        }

        /// <summary>
        /// index is a planet code or negative. A negative value is replaced by the values 0 to 8,
        /// each passed to CombAntarDasha as a planet code, so the result holds one entry per value,
        /// and an entry may be null.
        /// </summary>
        private List<dashaFound> CombAntarDasha1(int index, int index2)
        {
            List<dashaFound> lstresults = new List<dashaFound>();
            List<int> lstmd = new List<int>();
            if (index >= 0)
            {
                lstmd.Add(index);
            }
            else
            {
                for (int i = 0; i < 9; i++)
                    lstmd.Add(i);
            }
            foreach (int i in lstmd)
            {
                lstresults.Add(CombAntarDasha(i, index2));
            }
            return lstresults;
        }
        private List<dashaFound> CombPrtyAntarDasha1(int index1, int index2, int index3)
        {
            List<dashaFound> lstresults = new List<dashaFound>();
            string[,,,] arr = pratyantarDasha;
            int dim2 = arr.GetLength(1);

            List<int> lstmd = new List<int>();
            if (index1 >= 0)
            {
                lstmd.Add(index1);
            }
            else
            {
                for (int i = 0; i < 9; i++)
                    lstmd.Add(i);
            }
            List<int> lstAD = new List<int>();
            if (index2 >= 0)
            {
                lstAD.Add(index2);
            }
            else
            {
                for (int i = 0; i < 9; i++)
                    lstAD.Add(i);
            }
            // Every mahadasha value is paired with every antar value. With both arguments negative
            // this makes 9 × 9 = 81 CombPrtyAntarDasha calls and 81 list entries.
            foreach (int i in lstmd)
            {
                foreach (int j in lstAD)
                {
                    lstresults.Add(CombPrtyAntarDasha(i, j, index3));
                }

            }

            return lstresults;
        }

        private List<dashaFound> CombSooksham1(int index1, int index2, int index3, int index4)
        {
            List<dashaFound> lstresults = new List<dashaFound>();
            string[,,,,] arr = sookshamDasha;
            int dim2 = arr.GetLength(1);

            List<int> lstmd = new List<int>();
            if (index1 >= 0)
            {
                lstmd.Add(index1);
            }
            else
            {
                for (int i = 0; i < 9; i++)
                    lstmd.Add(i);
            }
            List<int> lstAD = new List<int>();
            if (index2 >= 0)
            {
                lstAD.Add(index2);
            }
            else
            {
                for (int i = 0; i < 9; i++)
                    lstAD.Add(i);
            }
            List<int> lstPD = new List<int>();
            if (index3 >= 0)
            {
                lstPD.Add(index3);
            }
            else
            {
                for (int i = 0; i < 9; i++)
                    lstPD.Add(i);
            }
            // The three nested loops form a full product. With all three leading arguments
            // negative there are 9 × 9 × 9 = 729 CombSooksham calls, and each call repeats its
            // three row searches.
            foreach (int i in lstmd)
            {
                foreach (int j in lstAD)
                {
                    foreach (int k in lstPD)
                    {
                        lstresults.Add(CombSooksham(i, j, k, index4));
                    }
                }

            }

            return lstresults;
        }
        /// <summary>
        /// Runs the same row search as PlotAntarDasha but writes nothing to the grid. It returns
        /// the first antar whose planet matches index2, with Plname joined from PlNames by dashes,
        /// or null if no row matches.
        /// </summary>
        private dashaFound CombAntarDasha(int index, int index2)
        {
            string[,,] arr = antarDasha;

            int dim2 = arr.GetLength(1);
            int pIndex1 = getDashaPLName(index); //mdindex element
            int pIndex2;
            string sdate;
            int pIndex3;
            for (int i = 0; i < 9; i++)
            {
                int pIndex4 = getDashaPLName(System.Convert.ToInt16(mahaDasha[i, 0]));
                if (pIndex1 == pIndex4)  //1st element of tapped mahadash is equal to selected mahadasha
                {
                    index = i;
                    break;
                }
            }

            sdate = (index == 0 ? "-" : System.Convert.ToDateTime(mahaDasha[index - 1, 1]).ToString("dd-MM-yyyy"));
            pIndex3 = getDashaPLName(index2);
            for (int i = 0; i < dim2; i++)
            {
                pIndex2 = getDashaPLName(System.Convert.ToInt16(arr[index, i, 0]));
                string temp = sdate;
                // temp keeps this row's start before sdate moves to the row's end, so a match
                // returns both bounds. For example, a match on the third antar returns the second
                // antar's end as StartDt.
                sdate = System.Convert.ToDateTime(arr[index, i, 1]).ToString("dd-MM-yyyy");
                if (pIndex2 == pIndex3) //2nd element of tapped Antardash is equal to selected antardasha
                {
                    return new dashaFound
                    {
                        Plname = PlNames[pIndex1] + "-" + PlNames[pIndex2],
                        StartDt = temp,
                        endDt = sdate
                    };
                }
            }
            return null;

        }


        /// <summary>
        /// Returns the first pratyantar whose planet is index3, inside the antar for index2 and the
        /// mahadasha for index1. Its name has the form A-B-C from PlNames, and the method returns
        /// null when no row matches.
        /// </summary>
        private dashaFound CombPrtyAntarDasha(int index1, int index2, int index3)
        {
            string[,,,] arr = pratyantarDasha;
            int dim2 = arr.GetLength(1);
            int pIndex1 = getDashaPLName(index1);
            int pIndex2 = getDashaPLName(index2);
            string sdate;
            int pIndex3;
            for (int i = 0; i < 9; i++)
            {
                int pIndex4 = getDashaPLName(System.Convert.ToInt16(mahaDasha[i, 0]));
                if (pIndex1 == pIndex4)
                {
                    index1 = i;
                    break;
                }
            }

            for (int i = 0; i < 9; i++)
            {
                int pIndex4 = getDashaPLName(System.Convert.ToInt16(antarDasha[index1, i, 0]));
                if (pIndex2 == pIndex4)
                {
                    index2 = i;
                    break;
                }
            }
            sdate = (index2 == 0 ? "-" : System.Convert.ToDateTime(antarDasha[index1, index2 - 1, 1]).ToString("dd-MM-yyyy"));
            pIndex3 = getDashaPLName(index3);
            for (int i = 0; i < dim2; i++)
            {
                int tempInt = getDashaPLName(System.Convert.ToInt16(arr[index1, index2, i, 0]));
                string temp = sdate;
                sdate = System.Convert.ToDateTime(arr[index1, index2, i, 1]).ToString("dd-MM-yyyy");
                if (tempInt == pIndex3)
                {
                    dashaFound tp = new dashaFound();
                    tp.Plname = PlNames[pIndex1] + "-" + PlNames[pIndex2] + "-" + PlNames[pIndex3];
                    tp.StartDt = temp;
                    tp.endDt = sdate;
                    return tp;
                }

            }
            return null;
        }
        /// <summary>
        /// This is the four-level form. Three row searches narrow the arrays to one pratyantar,
        /// then the first SD row whose planet is index4 is returned with its start and end, or null
        /// if none matches.
        /// </summary>
        private dashaFound CombSooksham(int index1, int index2, int index3, int index4)
        {
            string[,,,,] arr = sookshamDasha;
            int pIndex1 = getDashaPLName(index1);
            int pIndex2 = getDashaPLName(index2);
            int pIndex3 = getDashaPLName(index3);
            int pIndex4 = getDashaPLName(index4);
            int dim2 = arr.GetLength(1);
            for (int i = 0; i < 9; i++)
            {
                int pIndex5 = getDashaPLName(System.Convert.ToInt16(mahaDasha[i, 0]));
                if (pIndex1 == pIndex5)
                {
                    index1 = i;
                    break;
                }
            }
            for (int i = 0; i < 9; i++)
            {
                int pIndex5 = getDashaPLName(System.Convert.ToInt16(antarDasha[index1, i, 0]));
                if (pIndex2 == pIndex5)
                {
                    index2 = i;
                    break;
                }
            }
            for (int i = 0; i < 9; i++)
            {
                int pIndex5 = getDashaPLName(System.Convert.ToInt16(pratyantarDasha[index1, index2, i, 0]));
                if (pIndex3 == pIndex5)
                {
                    index3 = i;
                    break;
                }
            }
            string sdate;
            // StartDt is a dash only for a matched first sookshma row of a pratyantar that is
            // itself row 0. Other first rows take the previous pratyantar's end.
            sdate = (index3 == 0 ? "-" : System.Convert.ToDateTime(pratyantarDasha[index1, index2, index3 - 1, 1]).ToString("dd-MM-yyyy"));

            for (int i = 0; i < dim2; i++)
            {
                int tempInt = getDashaPLName(System.Convert.ToInt16(arr[index1, index2, index3, i, 0]));
                string temp = sdate;
                sdate = System.Convert.ToDateTime(arr[index1, index2, index3, i, 1]).ToString("dd-MM-yyyy");
                if (tempInt == pIndex4)
                {
                    dashaFound tp = new dashaFound();
                    tp.Plname = PlNames[pIndex1] + "-" + PlNames[pIndex2] + "-" + PlNames[pIndex3] + "-" + PlNames[pIndex4];
                    tp.StartDt = temp;
                    tp.endDt = sdate;
                    return tp;
                }

            }
            return null;
        }
        #endregion
    }
}
