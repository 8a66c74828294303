// Stand-in for Xamarin.Forms 4.8's Expander (dropped in 5.0), in the Forms XAML namespace so the XAML stays
// as written: a header that, when tapped, shows or hides its content and raises Tapped.
using System;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2014/forms", "Xamarin.Forms")]

namespace Xamarin.Forms
{
    [ContentProperty(nameof(Content))]
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander),
            propertyChanged: (b, o, n) => ((Expander)b).Replace((View)o, (View)n, 0));
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander),
            propertyChanged: (b, o, n) => ((Expander)b).Replace((View)o, (View)n, 1));
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false,
            propertyChanged: (b, o, n) => ((Expander)b).ShowContent());

        public event EventHandler Tapped;

        public Expander()
        {
            Spacing = 0;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => OnHeaderTapped();
            headerTap = tap;
        }

        readonly TapGestureRecognizer headerTap;

        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }

        /// <summary>A tap on the header: toggles the content and raises Tapped.</summary>
        public void OnHeaderTapped()
        {
            IsExpanded = !IsExpanded;
            Tapped?.Invoke(this, EventArgs.Empty);
        }

        void Replace(View old, View view, int slot)
        {
            if (old != null)
            {
                Children.Remove(old);
                if (slot == 0) old.GestureRecognizers.Remove(headerTap);
            }
            if (view == null) return;
            if (slot == 0)
            {
                view.GestureRecognizers.Add(headerTap);
                Children.Insert(0, view);
            }
            else
                Children.Add(view);
            ShowContent();
        }

        /// <summary>
        /// Shows or hides the content at once. The Xamarin.Forms 4.8 Expander animated this change
        /// over its ExpandAnimationLength.
        /// </summary>
        void ShowContent()
        {
            if (Content != null) Content.IsVisible = IsExpanded;
        }
    }
}
