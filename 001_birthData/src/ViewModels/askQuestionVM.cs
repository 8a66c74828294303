using birthData_Lordenex.Models;

namespace birthData.ViewModels
{
    // Not written yet: declared so that its callers compile (see the README).
    public partial class askQuestionVM
    {
        public clsAskQuestion ask { get; set; } = new clsAskQuestion();
        public double Amount { get; set; }
        public double Discount { get; set; }
    }
}
