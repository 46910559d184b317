/*
 * Adds a Session string to the inherited Response members and constructs the base with true.
 */
namespace bravovan.CustomerArea.Response
{
    public class SynchroRP : bravovan.Response
    {
        public string Session { get; set; }
        public SynchroRP() : base(true)
        {
        }
    }
}
