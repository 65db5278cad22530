/*
 * Integration tests that host the web app in memory, point its AppSettings:DirectoryPath setting
 * at a temporary folder, and post base64 file payloads to the save endpoint. Each test builds a
 * client through CreateClient and sends requests through SaveAsync. It then checks the JSON reply
 * and the files on disk. Dispose removes the folder after each test.
 */
using System.Net;
using System.Net.Http.Json;
using EvsaLio.Model;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace EvsaLio.Tests
{
    public class FileManagementTests : IDisposable
    {
        /// <summary>
        /// Not created here, so Dispose deletes it only if the app made it during the test.
        /// </summary>
        private readonly string _directoryPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            if (Directory.Exists(_directoryPath))
                Directory.Delete(_directoryPath, true);
        }

        private HttpClient CreateClient(string? directoryPath)
        {
            var factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
                builder.ConfigureAppConfiguration((context, config) =>
                    config.AddInMemoryCollection(new Dictionary<string, string?> { ["AppSettings:DirectoryPath"] = directoryPath })));
            return factory.CreateClient();
        }

        private static async Task<ServiceResponse<string>> SaveAsync(HttpClient client, string serial, string name, string content)
        {
            var response = await client.PostAsJsonAsync("/api/FileManagement/SaveFileAsync",
                new myFileDATA { mySerial = serial, myFileName = name, MyFileContent = content });
            var result = (await response.Content.ReadFromJsonAsync<ServiceResponse<string>>())!;
            // Every call through SaveAsync also checks that the status in the body matches the
            // HTTP status.
            Assert.Equal(result.StatusCode, response.StatusCode);
            return result;
        }

        [Fact]
        public async Task SaveFileAsync_WritesDecodedBytesIntoTheSerialsFolder()
        {
            var client = CreateClient(_directoryPath);

            foreach (var (serial, text) in new[] { ("A1", "hello"), ("B2", "world") })
            {
                // For example, "hello" encodes to "aGVsbG8=", the literal payload used in the
                // error test.
                var result = await SaveAsync(client, serial, "x.txt", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text)));

                Assert.True(result.IsSuccess);
                // Result holds the status code as text rather than the saved path.
                Assert.Equal("200", result.Result);
                Assert.Equal("File saved successfully.", result.Message);
                // The file lands at the folder, then the serial subfolder, then the file name.
                Assert.Equal(text, File.ReadAllText(Path.Combine(_directoryPath, serial, "x.txt")));
            }
        }

        [Fact]
        public async Task Swagger_DescribesTheApiAndServesTheUiAtTheRoot()
        {
            var client = CreateClient(_directoryPath);

            var json = await client.GetStringAsync("/swagger/v1/swagger.json");
            Assert.Contains("/api/FileManagement/SaveFileAsync", json);
            Assert.Contains("swagger-ui", await client.GetStringAsync("/"));
        }

        [Fact]
        public async Task SaveFileAsync_AnswersItsErrors()
        {
            var client = CreateClient(_directoryPath);

            var noBody = await client.PostAsync("/api/FileManagement/SaveFileAsync",
                new StringContent("", System.Text.Encoding.UTF8, "application/json"));
            Assert.Equal(HttpStatusCode.BadRequest, noBody.StatusCode);

            var badContent = await SaveAsync(client, "A1", "x.txt", "not base64!");
            Assert.False(badContent.IsSuccess);
            Assert.Equal(HttpStatusCode.BadRequest, badContent.StatusCode);

            // Serial ".." plus the folder's own name plus ".txt" resolves to a file beside the
            // folder, at _directoryPath + ".txt". The app must refuse this, and no such file may
            // appear.
            var outside = await SaveAsync(client, "..", Path.GetFileName(_directoryPath) + ".txt", "aGVsbG8=");
            Assert.False(outside.IsSuccess);
            Assert.False(File.Exists(_directoryPath + ".txt"));

            var noSetting = await SaveAsync(CreateClient(null), "A1", "x.txt", "aGVsbG8=");
            Assert.False(noSetting.IsSuccess);
            Assert.Equal("DirectoryPath in appsettings.json file is Not Found.", noSetting.Message);
        }
    }
}
