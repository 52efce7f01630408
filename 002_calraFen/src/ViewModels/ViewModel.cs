/*
 * Base for the view models. OnPropertyChanged raises PropertyChanged and fills in the calling
 * member's name when none is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace calraFen.ViewModels
{
    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
		protected void OnPropertyChanged( [CallerMemberName] string propertyName = null )
		{
			PropertyChanged?.Invoke( this,new PropertyChangedEventArgs( propertyName ) );
		}
    }
}
