/*
 * One answer for AnswerPollRQ. AnswerChoiceList starts empty, so the request's inner loop works
 * without setting it.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class QuestionsAnswers
    {
        public long QuestionID { get; set; }
        public string AnswerLongValue { get; set; }
        public string AnswerStringValue { get; set; }
        public List<Int32> AnswerChoiceList { get; set; } = new List<Int32>();
    }
}
