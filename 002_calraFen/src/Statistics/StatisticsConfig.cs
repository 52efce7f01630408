/*
 * Holds an on/off switch; turning it on starts a data load that subclasses supply by overriding
 * LoadData.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace calraFen.Statistics;

public class StatisticConfig : INotifyPropertyChanged
{
	#region NotifyChange

	public event PropertyChangedEventHandler? PropertyChanged = delegate { };

	#endregion

	private bool isEnabled;

	public bool IsEnabled
	{
		get => isEnabled;
		set
		{
			// An unchanged value returns early, so setting true again loads nothing.
			if (value == isEnabled) return;
			isEnabled = value;
			if (value) LoadData();
		}
	}

	protected virtual async void LoadData()
	{
	}

	protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
