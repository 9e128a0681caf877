/*
 * Typed result from BaseApiClient.Execute; Data stays default unless Code is Success.
 */
namespace NORRIRIA.UpdateAPI.Models
{
    public class ResponseData<T>
    {
        public T Data { get; set; }

        public string Message { get; set; }

        public ResponseCode Code { get; set; }
    }
}
