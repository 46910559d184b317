/*
 * Sold product line. SaleTicketId is nullable, so a line may carry no ticket.
 */
namespace WSClient.Model
{
    public class SaleProduct
    {
        public string Code { get; set; }
        public double Price { get; set; }
        public double Amount { get; set; }
        public long? SaleTicketId { get; set; }
    }
}
