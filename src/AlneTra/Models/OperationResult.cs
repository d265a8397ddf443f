namespace AlneTra.Models
{
    /// <summary>
    /// Envelope of every answer of the loyalty web service: { IsSuccess, Message, Result }.
    /// </summary>
    public class OperationResult
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// The envelope with the answer's payload in Result.
    /// </summary>
    public class OperationResult<T> : OperationResult
    {
        public T Result { get; set; }
    }
}
