/*
 * Base for Alianzas requests: the shown subclasses supply Body and HandleResonde, while this class
 * fixes the URL at Settings.ALIANZAS_URL and the success code at "100".
 */
using bravovan;
using Newtonsoft.Json;
using WSClient.BackOffice.Response;
using bravovan.Extensions;

namespace WSClient.Alianzas
{
    public abstract class AlianzasRQ<T> : Request<T> where T : Response, new()
    {
        public AlianzasRQ()
        {

        }

        protected override string Url()
        {
            return Settings.ALIANZAS_URL;
        }

        protected override string SuccessCode()
        {
            return "100";
        }
    }
}
