/*
 * Contracts through which shared code asks the platform for file, UI, device and sharing services;
 * nothing here implements them, so all behaviour depends on each implementing class.
 */
namespace birthData.Interfaces
{
    public interface IAppFiles
    {
        string readassets(string path);
    }

    public interface ICloseApplication
    {
        void closeApplication();
    }

    public interface IDeleteFile
    {
        void DeleteFile(string source);
    }

    public interface IFindandRegister
    {
        object FindByName(string name);
        /// <summary>
        /// Names registered here are what FindByName looks up and UnregisterName removes.
        /// </summary>
        void registerControl(string name, object scopedElement);
        void UnregisterName(string name);
    }

    public interface IGetCurrentVersion
    {
        string GetAndroidStoreAppVersion();
    }

    public interface IGetpath
    {
        string GetFilePath(string folder, string Filename);
        /// <summary>
        /// The bool result lets callers check whether folder creation reported success.
        /// </summary>
        bool CreateFolder(string Foldername);
    }

    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }

    public interface ILoadingPageService
    {
        /// <summary>
        /// The page argument defaults to null, so callers may omit it; what null does is up to the
        /// implementation.
        /// </summary>
        void InitLoadingPage(Xamarin.Forms.ContentPage loadingIndicatorPage = null);
        void ShowLoadingPage();
        void HideLoadingPage();
    }

    public interface IServiceIMEI
    {
        string getImei();
    }

    public interface IShare
    {
        void Share(string text);
        void ShareUri(string uri);
    }

    public interface IShareImage
    {
        void share(Xamarin.Forms.ImageSource imgsource);
    }

    public interface IToastMessage
    {
        void Show(string message);
        /// <summary>
        /// This overload adds a flag for long display; the one-argument form leaves that choice to
        /// the implementation.
        /// </summary>
        void Show(string message, bool showlong);
    }
}
