namespace birthData.Gen_Classes
{
    /// <summary>One row of a numerology match result.</summary>
    public class clsresult
    {
        public string Name { get; set; }
        public string No { get; set; }
        public string Result { get; set; }
    }
}
