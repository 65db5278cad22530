/*
 * Request body: a folder name, a file name and Base64 file content.
 */
namespace EvsaLio.Model
{
    public class myFileDATA
    {
        public string mySerial { get; set; }
        public string myFileName { get; set; }
        public string MyFileContent { get; set; }
    }
}
