namespace ElsaZa.Views.MyAccount
{
    /// <summary>
    /// Receiver of the movement kind chosen in TransactionsFilterPage (0 = no filter).
    /// </summary>
    public interface TransactionFilterProtocol
    {
        void ApplyFilter(long movementId);
    }
}
