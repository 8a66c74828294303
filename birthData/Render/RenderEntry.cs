namespace birthData.Render
{
    using Xamarin.Forms;

    /// <summary>An Entry the platform may draw without its underline.</summary>
    public class RenderEntry : Entry
    {
    }
}
