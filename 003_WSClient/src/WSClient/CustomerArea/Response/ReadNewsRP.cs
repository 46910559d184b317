/*
 * Response with no added members; the constructor passes true to bravovan.Response.
 */
namespace WSClient.CustomerArea.Response
{
    public class ReadNewsRP :bravovan.Response
    {
        public ReadNewsRP() : base(true) { }
    }
}
