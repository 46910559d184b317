/*
 * Loads privacy, terms or warranty text from the server and exposes it in Content as a full HTML
 * document. Each Get method sets IsBusy, sends its request and, on success, strips the text's own
 * heading before SetContent wraps it with platform-specific styling. On an unsuccessful response
 * Content keeps its previous value. Setting Content raises PropertyChanged so bindings receive the
 * new document.
 */
using APIClient.CytaLio.Request;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.MyAccount
{
    public class InfoViewModel : BaseViewModel
    {
        private string _content;

        public async Task GetPrivacy()
        {
            IsBusy = true;
            var response = await new PrivacyRQ().Send();
            if (response.Success)
            {
                // Replace needs an exact match of the heading markup, so a heading written
                // differently by the server stays in the text.
                SetContent(response.TextData.Replace("<h3>Aviso de privacidad</h3>",""));                
            }
            IsBusy = false;
        }

        public async Task GetTerms()
        {
            IsBusy = true;
            var response = await new TermsRQ().Send();
            if (response.Success)
            {
                // Besides the heading, this also removes paragraphs whose only content is a
                // non-breaking space (U+00A0), which would otherwise appear as empty lines.
                SetContent(response.TextData.Replace("<h3>Términos y condiciones</h3>", "").Replace("<p>\u00A0</p>",""));  
            }                 
            IsBusy = false;
        }

        public async Task GetWarranty()
        {
            IsBusy = true;
            var response = await new WarrantyRQ().Send();
            if (response.Success)
            {
                SetContent(response.TextData.Replace("<h3>Garantía de Premios</h3>", ""));
            }                   
            IsBusy = false;
        }

        /// <summary>
        /// On iOS the body font is 48px and the font file is loaded from a Fonts/ path. Other
        /// platforms get 18px and a font referenced by bare file name. Both use justified text and
        /// the same background colour.
        /// </summary>
        private void SetContent(string text)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                Content = "<html><head>                        \n                        <style>\n                          @font-face {\n                            font-family: OpenSansRegular;\n                            src: url('Fonts/OpenSans-Regular.ttf')\n                         }\n                          body {                            \n                            font-family: 'OpenSansRegular', arial;\n                            font-size: 48px;\n                            text-align: justify;\n                            text-justify: inter-word;\n                            background-color: #F4F7FB;\n                          }\n                        </style>\n                        </head>\n                        <body>" + text + "</body></html>";
                return;
            }
            Content = "<html>\n                          <style>\n                          @font-face {\n                            font-family: OpenSansRegular;\n                            src: url('OpenSans-Regular.ttf')\n                         }\n                          body {                            \n                            font-family: 'OpenSansRegular', arial;\n                            font-size: 18px;\n                            text-align: justify;\n                            text-justify: inter-word;\n                            background-color: #F4F7FB;\n                          }\n                        </style><title></title></head><body>" + text + "</body></html>";
        }

        public string Content
        {
            get => _content;
            set {
                _content = value;
                OnPropertyChanged(nameof(Content));
            }
        }
    }
}
