/*
 * Travel program with an int ProgramID and its description.
 */
namespace WSClient.Model.Travel
{
    public class Program
    {
        public int ProgramID { get; set; }
        public string ProgramDescription { get; set; }
    }
}
