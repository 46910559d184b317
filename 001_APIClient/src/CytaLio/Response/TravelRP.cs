using Newtonsoft.Json;

namespace APIClient.CytaLio.Response
{
    /// <summary>
    /// Travel response
    /// </summary>
    public class TravelRP : APIClient.Response
    {

    }
}
