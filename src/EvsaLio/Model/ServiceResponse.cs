/*
 * Result envelope whose defaults describe success: status 200, IsSuccess true and an empty
 * message.
 */
using System.Net;

namespace EvsaLio.Model
{
    public class ServiceResponse<T>
    {
        public T? Result { get; set; }
        public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.OK;
        public bool IsSuccess { get; set; } = true;
        public string Message { get; set; } = String.Empty;
    };    
}
