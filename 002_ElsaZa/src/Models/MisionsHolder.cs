/*
 * Keeps three shared mission lists (active, in review, completed) and fills them from remote
 * requests made for the current customer profile. GetMissions first empties the lists, then
 * fetches missions for status codes 1 to 4 and sorts them into the lists. It then adds trivia
 * polls to the active list and trivia movements to the completed list. SearchPolls and
 * SearchTriviaMovement only append, so calling them again without clearing repeats their entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using APIClient.Misiones.Request;
using APIClient.Misiones.Response;
using APIClient.Models;
using ElsaZa.Models.Missions;
using ElsaZa.Models.Profile;
using Newtonsoft.Json;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace ElsaZa.Models
{
    public class MisionsHolder
    {
        public List<Mission> ActiveMissionList { get; set; }
        public List<Mission> InReviewMissionList { get; set; }
        public List<Mission> CompletedMissionList { get; set; }
        /// <summary>
        /// One process-wide instance, so every reader of Shared sees the lists that the last
        /// refresh filled.
        /// </summary>
        public static MisionsHolder Shared { get; } = new MisionsHolder();

        public MisionsHolder()
        {
            ActiveMissionList = new List<Mission>();
            InReviewMissionList = new List<Mission>();
            CompletedMissionList = new List<Mission>();
        }

        public async Task GetMissions()
        {
            // The lists are emptied before any request, so until the awaits finish, readers see
            // empty or partly filled lists.
            ActiveMissionList.Clear();
            InReviewMissionList.Clear();
            CompletedMissionList.Clear();

           

            // Each status request carries the same customer identity and differs only in
            // StatusMission. A response without Success adds nothing, and the method moves on to
            // the next status.
            var rq = new ClientMissionsRQ
            {
                IdUserFNET = CustomerProfile.Instance.Id + "",
                CardUserFNET = CustomerProfile.Instance.Card,
                DocumentUserFNET = CustomerProfile.Instance.Username,
                Category = CustomerProfile.Instance.Category,
                StatusMission = "" + 1
            };

            var rp = await rq.Send();

            if (rp.Success)
            {
                foreach (var mission in rp.MissionList)
                {
                    ActiveMissionList.Add(mission.Mission);
                }
            }


            var rq2 = new ClientMissionsRQ
            {
                IdUserFNET = CustomerProfile.Instance.Id + "",
                CardUserFNET = CustomerProfile.Instance.Card,
                DocumentUserFNET = CustomerProfile.Instance.Username,
                Category = CustomerProfile.Instance.Category,
                StatusMission = "" + 2
            };

            var rp2 = await rq2.Send();

            if (rp2.Success)
            {
                foreach (var mission in rp2.MissionList)
                {
                    InReviewMissionList.Add(mission.Mission);
                }
            }


            // Status 3 and status 4 results both go into CompletedMissionList, one after the
            // other.
            var rq3 = new ClientMissionsRQ
            {
                IdUserFNET = CustomerProfile.Instance.Id + "",
                CardUserFNET = CustomerProfile.Instance.Card,
                DocumentUserFNET = CustomerProfile.Instance.Username,
                Category = CustomerProfile.Instance.Category,
                StatusMission = "" + 3
            };

            var rp3 = await rq3.Send();

            if (rp3.Success)
            {
                foreach (var mission in rp3.MissionList)
                {
                    CompletedMissionList.Add(mission.Mission);
                }
            }

            var rq4 = new ClientMissionsRQ
            {
                IdUserFNET = CustomerProfile.Instance.Id + "",
                CardUserFNET = CustomerProfile.Instance.Card,
                DocumentUserFNET = CustomerProfile.Instance.Username,
                Category = CustomerProfile.Instance.Category,
                StatusMission = "" + 4
            };

            var rp4 = await rq4.Send();

            if (rp4.Success)
            {
                foreach (var mission in rp4.MissionList)
                {
                    CompletedMissionList.Add(mission.Mission);
                }
            }

            // Runs after the status requests, so trivia polls come after status-1 missions in the
            // active list, and trivia movements come after status 3 and 4 missions in the
            // completed list.
            await SearchPolls();

            await SearchTriviaMovement();


        }


        /// <summary>
        /// Pages through polls 100 at a time. For example, with a total of 250 it asks at offsets
        /// 0, 100 and 200, then stops because 300 is not below 250.
        /// </summary>
        public async Task SearchPolls()
        {
            var initLimit = 0;
            const short SHIFT = 100;

            int total;
            do
            {
                var rq = new GetPollsByCustomerRQ
                {
                    Session = await TokenResource.Instance.CustomerArea(),
                    Pagination = new bravovan.Model.Pagination()
                    {
                        InitLimit = initLimit,
                        RowCount = SHIFT

                    },
                    ActiveStatusFilter = "1",
                    CompleteStatusFilter = "2"
                    

                };
                var rp = (GetPollsByCustomerRP) await rq.Send();



                // A non-zero AnswerCode ends the search. Trivia from pages already read stay in
                // ActiveMissionList.
                if (rp.AnswerCode != 0)
                {
                    return;
                }

                // The total is read again from every page, and it decides whether another page is
                // requested.
                total = rp.Pagination.RecordsTotal.Value;

                initLimit += SHIFT;

                foreach (var item in rp.Polls)
                {
                    // Only polls flagged as trivia become missions. Other polls are skipped.
                    if (item.Flags.IsTrivia)
                    {
                        int trivaPoints = 0;
                        foreach (var greq in item.Questions)
                        {

                            // A trivia poll is worth the sum, over its questions, of the points on
                            // the choice marked correct. For example, three questions worth 10, 20
                            // and 5 give 35.
                            trivaPoints += (int) greq.Choices.Find(it => it.Flags.IsCorrect).ChoiceByCategoryPoints.PointsGive;

                        }
                        // Type 5 is the same trivia type used for movements below. When the poll
                        // has no answer links, MovementID is an empty string.
                        MissionTrivia misionItem = new MissionTrivia
                        {
                            Id = item.Id,
                            Name = item.Title,
                            StartDate = item.DateFrom,
                            EndDate = item.DateTo,
                            Points = trivaPoints,
                            MovementID = item.AnswerLinks != null ? item.AnswerLinks.MovementId : "", Type = new MissionType { IdType = 5 },
                           Img = item.UrlImage

                        };

                        misionItem.SetQuestion(item.Questions);


                        ActiveMissionList.Add(misionItem);
                    }
                }

            } while (initLimit < total);
        }

        /// <summary>
        /// Collects every movement of kind 36, 300 per page. It turns each one into a completed
        /// trivia mission and returns the raw movements.
        /// </summary>
        public async Task<List<Movement>> SearchTriviaMovement()
        {

            var initLimit = 0;
            const int SHIFT = 300;
            var movements = new List<Movement>();

            int total;
            do
            {
                var rq = new GetMovementsRQ
                {
                    Session = await TokenResource.Instance.CustomerArea(),
                    Kind = 36,
                    ShowMovements = true,
                    Pagination = new bravovan.Model.Pagination()
                    {
                        InitLimit = initLimit,
                        RowCount = SHIFT
                    }
                };

                var rp = await rq.Send();
                if (rp.AnswerCode != 0)
                {
                    // Any failing page discards the movements gathered so far, so nothing is added
                    // to CompletedMissionList and the caller gets an empty list.
                    return new List<Movement>();
                }
                total = rp.Pagination.RecordsTotal.Value;
                initLimit += SHIFT;

                // Each response entry holds a collection of movements, and SelectMany flattens
                // them into one list.
                movements.AddRange(rp.Movements.Select(it => it.Movement).SelectMany(it => it));

            } while (initLimit < total);

            foreach (var movement in movements)
            {
                // The movement time is used as both the start date and the registration date.
                // ReviewStatus is "Aprobada" only when the charged points are above zero; zero or
                // negative points give "No Aprobada".
                var mission = new Mission
                {
                    Id = movement.Id.ToString(),
                    Name = "Trivia",
                    StartDate = movement.LocalTime,
                    Points = (long) movement.ChargedPoints,
                    Type = new MissionType
                    {
                        IdType = 5
                    },
                    Participated = new ParticipatedMission
                    {
                        ReviewStatus =
                            movement.ChargedPoints > 0
                                ? "Aprobada"
                                : "No Aprobada",
                        RegistrationDate = movement.LocalTime
                    }
                };

                CompletedMissionList.Add(mission);
            }

            // The returned list holds the source movements, not the Mission objects built from
            // them.
            return movements;
        }

        /// <summary>
        /// Empties the lists without making any request.
        /// </summary>
        public void ClearMissions()
        {
            ActiveMissionList.Clear();
            InReviewMissionList.Clear();
            CompletedMissionList.Clear();
        }
    }
}
