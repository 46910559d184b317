/*
 * Poll tree: a Poll holds Questions, each Question holds Choices, and each Choice carries an
 * IsCorrect flag and the points tied to a category id. Poll.Id is a string and Question.Id is an
 * Int64, the same types AnswerPollRQ sends as PollID and QuestionID.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class Poll
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public FlagsPoll Flags { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string UrlImage { get; set; }
        public string EffectiveDays { get; set; }
        public List<Question> Questions { get; set; }
        public AnswerLinks AnswerLinks { get; set; }
        public PointsGiveCompletePoll PointsGiveCompletePoll { get; set; }
    }

    public class FlagsPoll
    {
        public bool IsEnabled { get; set; }
        public bool IsTrivia { get; set; }
    }

    public class Question
    {
        public Int64 Id { get; set; }
        public string Description { get; set; }
        public Int32 Kind { get; set; }
        public bool AppliedInCalculation { get; set; }
        public Int32 OrderToShow { get; set; }

        /// <summary>
        /// Choices starts null, so a question read without choices must be checked before it is
        /// iterated.
        /// </summary>
        public List<Choice> Choices { get; set; }
    }

    public class Choice
    {
        public Int64 Id { get; set; }
        public string Description { get; set; }
        public FlagsChoice Flags { get; set; }

        public CategoryChoice ChoiceByCategoryPoints { get; set; }
    }

    public class FlagsChoice
    {
        public bool IsCorrect { get; set; }
    }

    /// <summary>
    /// CategoryChoice uses a string Id, while PointsGiveCompletePoll uses an Int32 CategoryId, so
    /// comparing the two needs a conversion.
    /// </summary>
    public class CategoryChoice
    {
        public string Id { get; set; }
        public double PointsGive { get; set; }
    }
    /// <summary>
    /// AnswerLinks keeps MovementId as a string and ForeignId as an Int32, alongside a Url and a
    /// Complete flag.
    /// </summary>
    public class AnswerLinks
    {
        public string MovementId { get; set; }
        public Int32 ForeignId { get; set; }
        public string Url { get; set; }
        public bool Complete { get; set; }
    }
    public class PointsGiveCompletePoll
    {
        public Int32 CategoryId { get; set; }
        public double PointsGive { get; set; }
    }
}
