using System.Collections.Generic;

namespace birthData.ContentViews
{
    /// <summary>The North Indian chart at the centre of the Sudarshan chakra.</summary>
    public class NorthChartSudarshan : NorthChart1
    {
        public NorthChartSudarshan(List<Dictionary<string, string>> chart, int lagnaRashi, string title, bool blnTransit, double width, double height, Models.Tooltype type, bool blnSmall)
            : base(chart, lagnaRashi, title, blnTransit, width, height, type, blnSmall)
        {
        }
    }
}
