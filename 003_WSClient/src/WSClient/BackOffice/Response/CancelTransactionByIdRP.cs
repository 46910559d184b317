/*
 * Result type of a cancel-by-ID call; it adds no members and passes true to the base Response
 * constructor.
 */
namespace WSClient.BackOffice.Response
{
    public class CancelTransactionByIdRP : bravovan.Response
    {
        public CancelTransactionByIdRP() : base (true)
        {}
    } 
}
