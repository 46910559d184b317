using System.Windows.Input;
using ElsaZa.ViewModels.Login.RecoverPassword;

namespace ElsaZa.ViewModels.Login
{
    /// <summary>
    /// NewPasswordPage is the twin of the recovery's UpdatePasswordPage whose button binds
    /// NextCommand: the same recovery step under that name.
    /// </summary>
    public class NewPasswordViewModel : UpdatePasswordViewModel
    {
        public ICommand NextCommand => SaveCommand;
    }
}
