using System.Threading.Tasks;
using System.Windows.Input;
using ElsaZa.Models.Entry;
using ElsaZa.Views.Templates.Modal;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Login
{
    /// <summary>
    /// A new password typed twice (RegisterPasswordPage, the recovery's UpdatePasswordPage): it is
    /// saved only when both fields meet the password rules and match.
    /// </summary>
    public abstract class PasswordFormViewModel : BaseViewModel
    {
        public PasswordEntry Password { get; set; }
        public PasswordEntry ConfirmPassword { get; set; }
        public ICommand SaveCommand { get; }

        protected PasswordFormViewModel()
        {
            Password = new PasswordEntry
            {
                Label = "Nueva Contraseña"
            };
            ConfirmPassword = new PasswordEntry
            {
                Label = "Confirmar Contraseña"
            };
            SaveCommand = new Command(async () => await Save());
        }

        /// <summary>
        /// Sends the new password to the server and goes on.
        /// </summary>
        protected abstract Task SavePassword();

        private async Task Save()
        {
            if (!Validate() || IsBusy)
            {
                return;
            }

            IsBusy = true;
            await SavePassword();
            IsBusy = false;
        }

        private bool Validate()
        {
            bool isValid = Password.Validate();
            isValid &= ConfirmPassword.Validate();
            if (!isValid)
            {
                return false;
            }

            if (Password.Value != ConfirmPassword.Value)
            {
                ShowToastModal("Contraseña", "La confirmación de contraseña no corresponde", ToastModal.Type.ERROR);
                return false;
            }

            return true;
        }
    }
}
