/*
 * Holds one shared set of session tokens for the customer-area, terminal, back-office and alianzas
 * services. Each getter returns its cached value and runs the matching synchro or login call only
 * while the field is null. A lookup that does not get its success answer code returns null, so the
 * next call tries again. The Clear methods reset a field so the next getter call fetches a new
 * token; TerminalRQ.Send uses this after a 998 reply.
 */
using System;
using System.Threading.Tasks;

namespace WSClient
{
    public class TokenResource
    {
        public String _customerArea = null;

        /// <summary>
        /// The constructor is private, so Instance is the only object and every caller shares the
        /// same cached tokens.
        /// </summary>
        private TokenResource() { }

        public static TokenResource Instance { get; } = new TokenResource();

        public async Task<string> CustomerArea()
        {
            if (_customerArea == null)
            {
                _customerArea = await SearchCustomerAreaToken();
            }
            return _customerArea;
        }
        private String _terminal { get; set; } = null;
        public async Task<string> Terminal()
        {
            if (_terminal == null)
            {
                _terminal = await SearchTerminalTokens();
            }
            return _terminal;
        }

        private string _backOffice { get; set; } = null;
        public async Task<string> BackOffice()
        {
            if (_backOffice == null)
            {
                _backOffice = await SearchBackOfficeToken();
            }
            return _backOffice;
        }

        private string _alianzas { get; set; } = null;
        public async Task<string> Alianzas()
        {
            if (_alianzas == null)
            {
                _alianzas = await SearchAlianzasToken();
            }
            return _alianzas;
        }

        /// <summary>
        /// Runs the customer-area, terminal and back-office lookups in that order. Their results
        /// are not written to the cached fields, so the getters still fetch a token on first use.
        /// </summary>
        public async Task SearchTokens()
        {
            //Token CustomerArea
            await SearchCustomerAreaToken();
            //Token Terminal
            await SearchTerminalTokens();
            //Token BackOffice
            await SearchBackOfficeToken();
            
        }

        /// <summary>
        /// The customer-area session comes from a synchro call using the kind and campaign ID from
        /// Settings, and is returned only when the answer code is 0.
        /// </summary>
        private async Task<string> SearchCustomerAreaToken()
        {
            var synchroCustomer = await new bravovan.CustomerArea.Request.SynchroRQ
            {
                Kind = bravovan.Settings.CustomerKind,
                CampaignId = bravovan.Settings.CustomerCampaignID
            }.Send();

            if (synchroCustomer.AnswerCode == 0)
            {
                return synchroCustomer.Session;
            }
            return null;
        }

        /// <summary>
        /// Logs the terminal in with the serial number, operator and password from Settings. It
        /// returns the session only on answer code 0.
        /// </summary>
        private async Task<string> SearchTerminalTokens()
        {
            var synchroTerminal = await new WSClient.Terminal.Request.SynchroAndLoginRQ()
            {
                SerialNumber = bravovan.Settings.TerminalSerial,
                Username = bravovan.Settings.TerminalOperator,
                Password = bravovan.Settings.TerminalPassword
            }.Send();

            if(synchroTerminal.AnswerCode == 0)
            {
                return synchroTerminal.SessionID;
            }

            return null;
        }

        /// <summary>
        /// The back office needs two calls. Synchro yields the session, then LoginRQ signs in under
        /// that session with the configured credentials. The synchro session ID is what gets
        /// returned and cached.
        /// </summary>
        private async Task<string> SearchBackOfficeToken()
        {
            var synchroBackOfficeRP = await new bravovan.BackOffice.Request.SynchroRQ()
            {
                Kind = bravovan.Settings.BackOfficeKind
            }.Send();

            if (synchroBackOfficeRP.AnswerCode == 0)
            {
                await new WSClient.BackOffice.Request.LoginRQ()
                {
                    SessionID = synchroBackOfficeRP.SessionId,
                    Username = bravovan.Settings.BackOfficeUsername,
                    Password = bravovan.Settings.BackOfficePassword
                }.Send();

                return synchroBackOfficeRP.SessionId;
            }
            return null;
        }

        private async Task<string> SearchAlianzasToken()
        {
            var synchroBackOfficeRP = await new WSClient.Alianzas.request.LoginWSRQ()
            {
               
            }.Send();

            // This service signals success with 100, not 0 as the other lookups do.
            if (synchroBackOfficeRP.AnswerCode == 100)
            {
                return synchroBackOfficeRP.Token;
            }
            return null;
        }

        public void ClearCustomerAreaToken()
        {
            _customerArea = null;
        }

        public void ClearBackOfficeToken()
        {
            _backOffice = null;
        }

        public void ClearTerminalToken()
        {
            _terminal = null;
        }
    
    }
}
