/*
 * Subscribes to each new RenderStack's OnDrawing event when the element changes; when it fires,
 * the native view group is drawn into a bitmap of its own size and encoded as JPEG at quality 90
 * before the bytes reach the caller.
 */
using System;
using System.IO;
using Android.Graphics;
using birthData.Droid.CustomRender;
using birthData.Render;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(RenderStack), typeof(AndroidSaveStackLayout))]
namespace birthData.Droid.CustomRender
{
    /// <summary>
    /// Draws a RenderStack into a bitmap on a light background and hands the JPEG's bytes to the
    /// action its OnDrawing is given.
    /// </summary>
    class AndroidSaveStackLayout : ViewRenderer<RenderStack, Android.Views.View>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<RenderStack> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                e.NewElement.OnDrawing += NewElement_OnDrawing;
            }
        }

        private void NewElement_OnDrawing(Action<byte[]> action)
        {
            // With no native view yet, nothing is drawn and the action is never called.
            if (ViewGroup != null)
            {
                // Set before drawing so the bitmap gets this background rather than a transparent
                // one.
                ViewGroup.SetBackgroundColor(Android.Graphics.Color.Rgb(253, 233, 189));
                Bitmap bitmap = Bitmap.CreateBitmap(ViewGroup.Width, ViewGroup.Height, Bitmap.Config.Argb8888);
                ViewGroup.Draw(new Canvas(bitmap));
                using (var stream = new MemoryStream())
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, stream);
                    // ToArray copies the bytes out before the stream is disposed.
                    action(stream.ToArray());
                }
            }
        }
    }
}
