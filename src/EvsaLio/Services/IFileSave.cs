/*
 * Contract for saving a file record, returning a status-bearing response.
 */
using EvsaLio.Model;

namespace EvsaLio.Services
{
    public interface IFileSave
    {
        Task<ServiceResponse<string>> SaveFileAsync(myFileDATA myFile);
    }
}
