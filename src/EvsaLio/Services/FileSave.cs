/*
 * Writes Base64-encoded content from a request to disk under a configured root directory, in a
 * subfolder named by the serial. It reads AppSettings:DirectoryPath, builds the target paths,
 * rejects paths that resolve outside the root or the subfolder, creates the subfolder and writes
 * the decoded bytes. Success and failure are both reported through a ServiceResponse rather than a
 * thrown exception.
 */
using EvsaLio.Model;
using Microsoft.AspNetCore.Http;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Microsoft.Extensions.Configuration;
using System.Text.Json;

namespace EvsaLio.Services
{
    public class FileSave : IFileSave
    {
        private readonly IConfiguration _configuration;
        public FileSave(IConfiguration configuration)
        {
            _configuration = configuration;
        }
        public async Task<ServiceResponse<string>> SaveFileAsync(myFileDATA myFile)
        {
            ServiceResponse<string> result = new ServiceResponse<string>();
            // A missing key yields null and ends with a 400 before any path work.
            var directoryPath = _configuration.GetSection("AppSettings:DirectoryPath").Value;
            if (directoryPath == null)
            {
                result.IsSuccess = false;
                result.Message = "DirectoryPath in appsettings.json file is Not Found.";
                result.StatusCode = HttpStatusCode.BadRequest;
                result.Result = null;
                return result;
            }
            else if (!directoryPath.EndsWith(Path.DirectorySeparatorChar))
            {
                directoryPath += Path.DirectorySeparatorChar;
            }
            // The root is resolved with its trailing separator, so the prefix check below matches
            // the whole folder name and not just its first letters.
            var rootPath = Path.GetFullPath(directoryPath);
            directoryPath = directoryPath + myFile.mySerial + Path.DirectorySeparatorChar; //last slash needed

            try
            {
                // Keep the serial's folder and the file inside the configured directory
                var serialPath = Path.GetFullPath(directoryPath);
                // Example with DirectoryPath "/data": serial "A1" and file "x.bin" give
                // "/data/A1/x.bin" and pass, while serial "../etc" resolves to "/etc/", which
                // lacks the "/data/" prefix, so a 400 is returned.
                if (!serialPath.StartsWith(rootPath, StringComparison.Ordinal) || !Path.GetFullPath(directoryPath + myFile.myFileName).StartsWith(serialPath, StringComparison.Ordinal))
                {
                    result.IsSuccess = false;
                    result.Message = "mySerial and myFileName must stay inside DirectoryPath.";
                    result.StatusCode = HttpStatusCode.BadRequest;
                    result.Result = null;
                    return result;
                }

                // Ensure directory exists
                if (!Directory.Exists(directoryPath))
                    Directory.CreateDirectory(directoryPath);

                // Combine the directory and file name to get the full path
                string filePath = directoryPath + myFile.myFileName;

                // Decode or write failures, such as invalid Base64 (FormatException) or null
                // content, map to 400, while errors before this point, such as directory creation,
                // map to 500.
                try
                {
                    // Convert the Base64 string to a byte array
                    byte[] fileBytes = Convert.FromBase64String(myFile.MyFileContent);

                    // Write the byte array to the specified file path
                    using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        await fs.WriteAsync(fileBytes, 0, fileBytes.Length);
                    }

                    result.Message = "File saved successfully.";
                    // StatusCode and IsSuccess keep their OK defaults, and Result carries the text
                    // "200".
                    result.Result = "200";

                    return result;
                }
                catch (Exception exp)
                {
                    result.IsSuccess = false;
                    result.Message = exp.Message;
                    result.StatusCode = HttpStatusCode.BadRequest;
                    result.Result = null;
                    return result;
                }
            }
            catch (Exception exp)
            {
                result.IsSuccess = false;
                result.Message = exp.Message;
                // Failures in path resolution or directory creation land here as a 500 carrying
                // the exception message.
                result.StatusCode = HttpStatusCode.InternalServerError;
                result.Result = null;
                return result;
            }
        }

        
    }    
}
