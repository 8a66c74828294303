/*
 * Absolute layout exposing a public drawing callback that receives an image-byte consumer and a
 * path.
 */
namespace birthData.Render
{
    using System;
    using Xamarin.Forms;

    public class RenderAbsoluteLayout : AbsoluteLayout
    {
        public DrawImageHandler OnDrawing;

        public delegate void DrawImageHandler(Action<byte[]> action, string path);
    }
}
