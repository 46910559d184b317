/*
 * Declares nothing beyond a constructor that passes true to the base Response.
 */
namespace bravovan.CustomerArea.Response
{
    public class ReadPushRP : bravovan.Response
    {
        public ReadPushRP() : base(true)
        {
        }
    }
}
