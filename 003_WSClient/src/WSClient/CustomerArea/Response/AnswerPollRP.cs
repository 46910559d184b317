/*
 * Result of AnswerPollRQ; HandleResonde sets its inherited AnswerCode from the reply.
 */
namespace WSClient.CustomerArea.Response
{
    public class AnswerPollRP: bravovan.Response
    {
        public AnswerPollRP() : base(true) { }
    }
}
