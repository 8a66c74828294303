/*
 * Base for view models: OnPropertyChanged raises PropertyChanged, and CallerMemberName supplies
 * the calling property's name when none is passed.
 */
using FFImageLoading.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace birthData
{
    class BaseView : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
