/*
 * Response holding a Movement, an ExchangeCode and a CustomerExchange whose only value is
 * BalancePoints. The constructor passes true to the bravovan.Response base.
 */
namespace WSClient.CustomerArea.Response
{
    public class ExchangePrizesRP : bravovan.Response
    {
        public WSClient.Model.Movement Movement { get; set; }
        public WSClient.Model.ExchangeCode ExchangeCode { get; set; }
        public CustomerExchange Customer { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ExchangePrizesRP() : base(true) { }
    }

    public class CustomerExchange
    {
        public double BalancePoints { get; set; }
    }
}
