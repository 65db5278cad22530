/*
 * Exposes one POST endpoint that takes a JSON file record, passes it to the injected IFileSave
 * service and returns that service's ServiceResponse with the HTTP status the service chose.
 */
using EvsaLio.Model;
using EvsaLio.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Threading.Tasks;

namespace EvsaLio.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class FileManagementController : ControllerBase
    {
        private readonly IFileSave _fileSave;
        public FileManagementController(IFileSave fileSave)
        {
            _fileSave = fileSave;
        }
        [DisableRequestSizeLimit]
        [HttpPost("SaveFileAsync")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(500)]        
        public async Task<ActionResult<ServiceResponse<string>>> SaveFileAsync([Required][FromBody] myFileDATA myFile)
        {
            var response = await _fileSave.SaveFileAsync(myFile);
            // The response body is returned even on failure, and its own StatusCode is cast to the
            // HTTP status.
            return StatusCode((int)response.StatusCode, response);
        }
    }
}
