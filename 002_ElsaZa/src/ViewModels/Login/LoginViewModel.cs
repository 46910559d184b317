using ElsaZa.Models.Entry;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Login
{
    /// <summary>
    /// The login page's fields: the card number or e-mail (Entry, which SearchUser reads) and the
    /// password, and the page's three commands.
    /// </summary>
    public class LoginViewModel : BaseSearchUser
    {
        public PasswordLoginEntry Password { get; set; }

        public Command LoginCommand { get; set; }
        public Command RequestRegisterCommand { get; set; }
        public Command RecoverPasswordCommand { get; set; }

        public LoginViewModel()
        {
            Entry = new BaseEntry { Label = "Número de cliente o correo electrónico" };
            Password = new PasswordLoginEntry { Label = "Contraseña" };
        }
    }
}
