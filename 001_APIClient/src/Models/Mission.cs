/*
 * A mission record whose fields are filled from JSON by Newtonsoft names, plus a countdown to
 * EndDate. StartTimer starts a one-second timer. Each tick subtracts the local clock from EndDate
 * and splits the result into days, hours and minutes. Those three properties raise
 * PropertyChanged, so bound views refresh every second.
 */
namespace APIClient.Models
{
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// Only the three Remaining properties raise change notifications; setting the JSON-mapped
    /// properties raises nothing.
    /// </summary>
    public class Mission : System.ComponentModel.INotifyPropertyChanged
    {
        [JsonProperty("idMission")]
        public string Id { get; set; }

        [JsonProperty("mission_points")]
        public long Points { get; set; }

        // name
        [JsonProperty("mission_name")]
        public string Name { get; set; }

        // description
        [JsonProperty("mission_description")]
        public string Description { get; set; }

        [JsonProperty("mission_status")]
        public int Status { get; set; }

        [JsonProperty("mission_startDate")]
        public DateTime StartDate { get; set; }

        [JsonProperty("mission_endDate")]
        public DateTime EndDate { get; set; }

        [JsonProperty("mission_img")]
        public string Img { get; set; }

        [JsonProperty("mission_category")]
        public string Category { get; set; }

        [JsonProperty("mission_type")]
        public MissionType Type { get; set; }

        [JsonProperty("Product")]
        public Product Product { get; set; }

        // relation
        [JsonProperty("participatedMission")]
        public ParticipatedMission Participated { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the caller's name when none is passed, though the setters here
        /// pass nameof explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private int remainingDays;
        public int RemainingDays
        {
            get { return remainingDays; }
            set { remainingDays = value; OnPropertyChanged(nameof(RemainingDays)); }
        }

        private int remainingHours;
        public int RemainingHours
        {
            get { return remainingHours; }
            set { remainingHours = value; OnPropertyChanged(nameof(RemainingHours)); }
        }

        private int remainingMinutes;
        public int RemainingMinutes
        {
            get { return remainingMinutes; }
            set { remainingMinutes = value; OnPropertyChanged(nameof(RemainingMinutes)); }
        }

        public void StartTimer()
        {
            // The interval is 1000 ms, so the first values appear one second after the call, and
            // the timer is held in no field.
            var timer = new System.Timers.Timer(1000);
            timer.Elapsed += TimerElapsed;
            timer.Start();
        }

        private void TimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // For EndDate 2 days 5 h 30 min 40 s ahead this gives 2, 5 and 30; once EndDate
                // has passed, the parts turn negative, as in 0, -1 and -30 for 90 minutes late.
                var timeRemaining = this.EndDate - DateTime.Now;
                // Each setter raises PropertyChanged on every tick, in the order days, hours,
                // minutes, even when the value is unchanged.
                this.RemainingDays = timeRemaining.Days;
                this.RemainingHours = timeRemaining.Hours;
                this.RemainingMinutes = timeRemaining.Minutes;
            }
            catch (Exception ex) { Console.WriteLine(ex); }
        }
    }
}
