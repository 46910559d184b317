using bravovan;
using bravovan.Model;
using WSClient.Model;
namespace bravovan.CustomerArea.Response
{
    /// <summary>
    /// Response to a password change. It carries the customer's card.
    /// </summary>
    public class ChangePasswordRP : bravovan.Response
    {
        /// <summary>
        /// Fully qualified, because both the bravovan.Model and WSClient.Model namespaces are
        /// imported.
        /// </summary>
        public global::WSClient.Model.Card Card { get; set; }

        public ChangePasswordRP() : base(true)
        {
        }
    }
}
