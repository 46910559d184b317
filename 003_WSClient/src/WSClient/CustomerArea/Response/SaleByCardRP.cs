/*
 * Response with no members beyond the base, built with true.
 */
namespace WSClient.CustomerArea.Response
{
    public class SaleByCardRP : bravovan.Response
    {
        public SaleByCardRP() : base(true) { }

    }
}
