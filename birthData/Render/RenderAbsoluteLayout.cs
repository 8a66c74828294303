namespace birthData.Render
{
    using System;
    using Xamarin.Forms;

    public class RenderAbsoluteLayout : AbsoluteLayout
    {
        public RenderAbsoluteLayout.DrawImageHandler OnDrawing;

        public delegate void DrawImageHandler(Action<byte[]> action, string text);
    }
}
