/*
 * Captures the shared RenderAbsoluteLayout on Android into a JPEG file when its OnDrawing event
 * fires. OnElementChanged subscribes the handler for each new element. The handler sizes an ARGB
 * bitmap to the view's current width and height, draws the view into it, and passes it to
 * SaveBitmapToFile, which writes only after the permission check succeeds.
 */
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using birthData.Droid;
using birthData.Gen_Classes;
using birthData.Droid.CustomRender;
using birthData.Render;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(RenderAbsoluteLayout), typeof(AndroidSaveAbsolutLayout))]
namespace birthData.Droid.CustomRender
{
    class AndroidSaveAbsolutLayout : ViewRenderer<RenderAbsoluteLayout, Android.Views.View>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<RenderAbsoluteLayout> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                e.NewElement.OnDrawing += NewElement_OnDrawing;
            }
        }

        private void NewElement_OnDrawing(Action<byte[]> action, string path)
        {
            // ViewGroup is null until the native view exists, so nothing is captured before then.
            if (ViewGroup != null)
            {
                // Before layout these are zero, and Bitmap.CreateBitmap rejects a zero width or
                // height.
                int w = ViewGroup.Width;
                int h = ViewGroup.Height;

                ViewGroup.SetBackgroundColor(Android.Graphics.Color.Rgb(253, 233, 189));

                Bitmap bitmap = Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);
                Canvas canvas = new Canvas(bitmap);
                Paint paint = new Paint();
                paint.UpdateBackground(new SolidColorBrush(Xamarin.Forms.Color.FromRgb(253, 233, 189)), h, w);
                canvas.DrawBitmap(bitmap, 8, 8, paint);
                ViewGroup.Draw(canvas);

                SaveBitmapToFile(bitmap, path);
            }
        }

        /// <summary>
        /// Being async void, this returns to the drawing handler before the file is written, and
        /// the handler cannot observe its exceptions.
        /// </summary>
        private async void SaveBitmapToFile(Bitmap bm, string path)
        {
            try
            {
                // The write waits for the user's answer, and goes ahead only with the permission.
                if (!await clsGen.checkPermission())
                    return;
                // Create truncates an existing file, so a smaller image leaves no old bytes.
                FileStream os = new FileStream(path, FileMode.Create);
                // Quality 100 is the top of the 0–100 range, and JPEG keeps no alpha channel.
                bm.Compress(Bitmap.CompressFormat.Jpeg, 100, os);
                os.Close();
            }
            catch(UnauthorizedAccessException)
            {
                ShowToast toast = new ShowToast();
            }
        }

    }
}
