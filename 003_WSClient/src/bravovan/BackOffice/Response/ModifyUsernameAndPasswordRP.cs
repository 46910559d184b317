/*
 * Response type with no fields of its own; constructs its base with true.
 */
namespace bravovan.BackOffice.Response
{
    public class ModifyUsernameAndPasswordRP : bravovan.Response
    {
       public ModifyUsernameAndPasswordRP() : base(true) { }
    }
}
