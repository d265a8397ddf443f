namespace AlneTra.Models
{
    /// <summary>
    /// Wrapper of a web API answer whose payload comes in "result".
    /// </summary>
    public class WebApiResult<T>
    {
        public T Result { get; set; }
    }
}
