/*
 * Builds trivia questions for a mission: SetQuestion turns each service Question into a RadioEntry
 * whose options are its choices, and stores it with the correct answer's id, text and points.
 */
using APIClient.Models;
using System;
using System.Collections.Generic;
using ElsaZa.Models.Entry;
using WSClient.Model;

namespace ElsaZa.Models.Missions
{
    public class MissionQuestion
    {
        public short Number { get; set; }
        public long Id { get; set; }
        public int Points { get; set; }
        public string Answer { get; set; }
        public string AnswerId { get; set; }
        public RadioEntry Entry { get; set; }
    }

    public class MissionTrivia : Mission
    {
        public string MovementID { get; set; }
        public List<MissionQuestion> Questions { get; set; } = new List<MissionQuestion>();

        public void SetQuestion(List<Question> questions)
        {
            foreach (Question question in questions)
            {
                RadioEntry entry = new RadioEntry();
                entry.Label = question.Description;
                foreach (Choice choice in question.Choices)
                {
			        // Option values are the choice Ids as strings, so the entry's Value can be
			        // compared directly with AnswerId.
			        entry.Options.Add(new RadioEntry.RadioOption { Label = choice.Description, Value = choice.Id.ToString() });
                }

                // Each question needs a choice flagged correct, since its Id, Description and
                // PointsGive are read from that choice, with the points narrowed to int. Questions
                // are appended, so calling SetQuestion again adds to the existing list.
                this.Questions.Add(new MissionQuestion
                {
                    Id = question.Id,
                    AnswerId = question.Choices.Find(it => it.Flags.IsCorrect).Id.ToString(),
                    Answer = question.Choices.Find(it => it.Flags.IsCorrect).Description,
                    Points = (int)question.Choices.Find(it => it.Flags.IsCorrect).ChoiceByCategoryPoints.PointsGive,
                    Entry = entry
                });
            }
        }
    }
}
