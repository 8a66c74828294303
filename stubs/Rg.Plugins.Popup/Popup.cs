// Stand-in for Rg.Plugins.Popup (not served here): the members this app calls. The popup stack is real:
// pushing a popup shows it over the current page (it receives Appearing), popping it hides it again.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Only sets the flag. The library's Init also sets up its platform side for the given
        /// context.
        /// </summary>
        public static void Init(object context) => IsInitialized = true;
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }

    public interface IPopupAnimation { }

    public class MoveAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);
        public static readonly BindableProperty BackgroundInputTransparentProperty =
            BindableProperty.Create(nameof(BackgroundInputTransparent), typeof(bool), typeof(PopupPage), false);
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(Animations.IPopupAnimation), typeof(PopupPage));

        public event EventHandler BackgroundClicked;

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public bool BackgroundInputTransparent
        {
            get => (bool)GetValue(BackgroundInputTransparentProperty);
            set => SetValue(BackgroundInputTransparentProperty, value);
        }

        public Animations.IPopupAnimation Animation
        {
            get => (Animations.IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        /// <summary>What a tap outside the popup does: raises BackgroundClicked and, if set, closes it.</summary>
        public async Task SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
            if (CloseWhenBackgroundIsClicked && PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        public static IReadOnlyList<PopupPage> PopupStack => Instance.PopupStack;

        public static Task PopAllAsync(bool animate = true) => Instance.PopAllAsync(animate);

        class PopupNavigationImpl : IPopupNavigation
        {
            readonly List<PopupPage> stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => stack.ToList();

            /// <summary>
            /// The animate argument and the page's Animation are ignored, and the page appears at
            /// once. The library plays the animation when animate is true.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (stack.Contains(page))
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                if (page.Parent == null && Application.Current != null)
                    page.Parent = Application.Current;
                page.IsPlatformEnabled = true;
                page.SendAppearing();
                stack.Add(page);
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                if (stack.Count == 0)
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                return RemovePageAsync(stack[stack.Count - 1], animate);
            }

            public async Task PopAllAsync(bool animate = true)
            {
                foreach (var page in stack.AsEnumerable().Reverse().ToList())
                    await RemovePageAsync(page, animate);
            }

            /// <summary>
            /// Removal is immediate, with none of the library's disappearing animation.
            /// </summary>
            public Task RemovePageAsync(PopupPage page, bool animate = true)
            {
                if (!stack.Remove(page))
                    throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
                page.SendDisappearing();
                if (page.Parent == Application.Current)
                    page.Parent = null;
                return Task.CompletedTask;
            }
        }
    }
}
