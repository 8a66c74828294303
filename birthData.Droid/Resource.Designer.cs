#pragma warning disable 1591

namespace birthData.Droid {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
    public partial class Resource {
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }

        public partial class Drawable {
            public const int appiconkc = 2131165184;
            private Drawable() {
            }
        }

        public partial class Id {
            public const int tvmessagesplashscreen = 2131230720;
            private Id() {
            }
        }

        public partial class Layout {
            public const int SplashScreenlay = 2131296256;
            public const int Tabbar = 2131296257;
            public const int Toolbar = 2131296258;
            private Layout() {
            }
        }

        public partial class Style {
            public const int MainTheme = 2131427328;
            static Style() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            private Style() {
            }
        }
    }
}
#pragma warning restore 1591
