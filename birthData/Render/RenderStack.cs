namespace birthData.Render
{
    using System;
    using Xamarin.Forms;

    /// <summary>A StackLayout the platform can render into an image (OnDrawing hands the image's bytes on).</summary>
    public class RenderStack : StackLayout
    {
        public DrawImageHandler OnDrawing;

        public delegate void DrawImageHandler(Action<byte[]> action);

        public string text { get; set; }
    }
}
