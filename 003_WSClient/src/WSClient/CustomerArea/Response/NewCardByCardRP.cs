/*
 * Response with no fields of its own; it passes true to bravovan.Response.
 */
namespace WSClient.CustomerArea.Response
{
    public class NewCardByCardRP:bravovan.Response
    {
        public NewCardByCardRP():base(true) { }
    }
}
