namespace ElsaZa.Models
{
    /// <summary>
    /// What the Goals and Tracking pages share: the periods and the evaluation movements.
    /// </summary>
    public class GoalsHolder
    {
        public static GoalsHolder Shared { get; } = new GoalsHolder();

        private GoalsHolder() { }
    }
}
