/*
 * Pairs a question's number and Id with the BaseEntry that holds its answer.
 */
using ElsaZa.Models.Entry;

namespace ElsaZa.Models.DeleteAccount
{
    public class Question
    {
        public short Number { get; set; }
        public long Id { get; set; }
        public BaseEntry Entry { get; set; }
    }
}
