namespace bravovan.Model
{
    /// <summary>
    /// Sort order of a paged list: the column, and Criterial true for ascending.
    /// </summary>
    public class Order
    {
        public string ColumnName { get; set; }
        public bool Criterial { get; set; }
    }
}
