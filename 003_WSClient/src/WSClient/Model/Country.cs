/*
 * Pairs a long Id with a Name; it holds no logic.
 */
namespace WSClient.Model
{
    public class Country
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
