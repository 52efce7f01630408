using System.ComponentModel;

namespace calraFen.ViewModels
{
    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
		protected void OnPropertyChanged( string propertyName )
		{
			PropertyChanged?.Invoke( this,new PropertyChangedEventArgs( propertyName ) );
		}
    }
}
