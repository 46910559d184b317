namespace bravovan
{
    /// <summary>
    /// Fields every SOAP reply carries. Request&lt;T&gt;.Send fills Success and Message from
    /// AnswerCode after the parser has run.
    /// </summary>
    public class Response
    {
        public Response(bool success)
        {
            Success = success;
        }

        public int AnswerCode { get; set; }

        public string Message { get; set; }

        public bool Success { get; set; }
    }
}
