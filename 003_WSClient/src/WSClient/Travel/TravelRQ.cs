/*
 * Base class for travel service requests: fixed TRAVEL_URL endpoint, success code "0", and a
 * Session that subclasses put into their bodies.
 */
namespace WSClient.Travel
{
    public abstract class TravelRQ<T> : bravovan.Request<T> where T : bravovan.Response, new()
    {
        public string Session { get; set; }

        protected override string SuccessCode()
        {
            return "0";
        }

        protected override string Url()
        {
            return bravovan.Settings.TRAVEL_URL;
        }
    }
}
