/*
 * Response with no added fields; the constructor only passes true to the base.
 */
namespace WSClient.CustomerArea.Response
{
    public class WriteReviewPrizesRP : bravovan.Response
    {
        public WriteReviewPrizesRP() : base(true) { }
    }
}
