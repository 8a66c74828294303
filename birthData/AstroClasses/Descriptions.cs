/*
 * Plain data holders with auto-properties and no logic: one pairs two integer house numbers with a
 * name and three description texts, the other holds five string fields.
 */
namespace birthData.AstroClasses
{
    public class kaalsarpprediction
    {
        public int rahuhosue { get; set; }
        public int ketuhouse { get; set; }
        public string kaalsarpname { get; set; }
        public string descriptioengn { get; set; }
        public string descriptiohin { get; set; }
        public string descriptioemar { get; set; }
    }

    public class nakbyname
    {
        /// <summary>
        /// All five properties are strings, including ID, and nothing here parses or validates
        /// them.
        /// </summary>
        public string ID { get; set; }
        public string rashino { get; set; }
        public string gender { get; set; }
        public string nakshatrano { get; set; }
        public string engcharacter { get; set; }
    }
}
