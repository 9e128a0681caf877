/*
 * Describes one file in an update comparison; UpdateServiceClient sends lists of these
 * Bois-encoded and receives such lists back.
 */
namespace NORRIRIA.UpdateAPI.Models
{
    public class FileObjectModel
    {

        public FileObjectModel()
        {

        }

        #region Properties
        public string FileName { get; set; }

        public byte[] BinaryContent { get; set; }

        public long Size { get; set; }

        public string CheckSumValue { get; set; }

        public string Action { get; set; }
        #endregion
    }
}
