/*
 * Exposes the global data storage's accounts table to views bound to this view model.
 */
namespace valbeZa.ViewModels
{
    public class AccountOverviewViewModel : calraFen.ViewModels.ViewModel
    {
        public calraFen.Data.AccountsDataTable dataStorageAccounts { get; } = calraFen.Global.dataStorage.Accounts;


        public AccountOverviewViewModel()
        {
                
        }
    }
}
