/*
 * Pairs a long Id with a Name; it holds no logic.
 */
namespace WSClient.Model
{
    public class GeoLevel
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
