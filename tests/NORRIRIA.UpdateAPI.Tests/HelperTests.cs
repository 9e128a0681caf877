/*
 * Unit tests pin down the expected results of FileSerializer, of the binary, Bois and JSON paths
 * of SerializerHelper, and of GeneralHelper's text, table, hash and file functions, including what
 * null, empty or out-of-range input gives. Parallel runs are off for the whole assembly because
 * these tests and UpdateServiceTests share the Files folder under the base directory, and
 * UpdateServiceTests also shares the static BaseApiClient settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using NORRIRIA.Extension;
using NORRIRIA.UpdateAPI.API;
using NORRIRIA.UpdateAPI.Helper;
using NORRIRIA.UpdateAPI.Models;
using NORRIRIA.UpdateAPI.Models.API;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NORRIRIA.UpdateAPI.Tests
{
    public class HelperTests
    {
        #region FileSerializer
        [Fact]
        public void DBConfigFileRoundTrips()
        {
            // The Files folder must exist before the write; DirFile turns the '\' in these paths
            // into the platform separator.
            Directory.CreateDirectory(DirFile.GetRootPath("Files"));
            Assert.True(FileSerializer.Serialize(@"Files\roundtrip.dat", new DBConfig { UrlAPI = "http://127.0.0.1:1/", Culture = "vi-VN" }));
            DBConfig config = FileSerializer.Deserialize(@"Files\roundtrip.dat");
            Assert.Equal("http://127.0.0.1:1/", config.UrlAPI);
            Assert.Equal("vi-VN", config.Culture);

            // A file that does not exist is expected to give an empty DBConfig rather than null or
            // an exception.
            DBConfig missing = FileSerializer.Deserialize(@"Files\missing.dat");
            Assert.NotNull(missing);
            Assert.Null(missing.UrlAPI);
        }
        #endregion

        #region SerializerHelper
        [Fact]
        public void BinaryParamsCarryBoisFileList()
        {
            var files = new List<FileObjectModel> { new FileObjectModel { FileName = "a/b.dll", Size = 3, CheckSumValue = "AB" } };
            byte[] bytes = SerializerHelper.SerializeBinary(new object[] { SerializerHelper.SerializeBois(files), "Composer", "1.0" });

            object[] param = SerializerHelper.DeserializeBinary<object[]>(bytes);
            Assert.Equal("Composer", param[1]);
            Assert.Equal("1.0", param[2]);
            FileObjectModel file = Assert.Single(SerializerHelper.DeserializeBois<List<FileObjectModel>>((byte[])param[0]));
            Assert.Equal(("a/b.dll", 3L, "AB"), (file.FileName, file.Size, file.CheckSumValue));
        }

        [Fact]
        public void BoisRoundTripsRequestWithVersion()
        {
            var request = new ELLATRARequest { AppName = "DCS Launch", Version = ApiClientVersion.Instance, RequestData = new ELLATRARequestData { Params = new byte[] { 1, 2 } } };
            ELLATRARequest back = SerializerHelper.DeserializeBois<ELLATRARequest>(SerializerHelper.SerializeBois(request));
            Assert.Equal("DCS Launch", back.AppName);
            Assert.Equal((0, 4, 1, 14), (back.Version.Major, back.Version.Minor, back.Version.Build, back.Version.Revision));
            Assert.Equal(new byte[] { 1, 2 }, back.RequestData.Params);
        }

        [Fact]
        public void JsonRoundTripsAndJoinsDetails()
        {
            string json = SerializerHelper.SerializeJSON(new DBConfig { UrlAPI = "u" });
            Assert.Equal("u", SerializerHelper.DeserializeJSON<DBConfig>(json).UrlAPI);

            // Each part is JSON, with null giving "null", and the parts are joined by a dashed
            // line between literal backslash-n pairs, not real newlines.
            string total = SerializerHelper.ToJson(null, new List<object> { new { A = 1 }, null });
            Assert.Equal("null\\n---------------------------------------------\\n{\"A\":1}\\n---------------------------------------------\\nnull", total);
        }

        [Fact]
        public void NullAndEmptyInputGiveNullOrDefault()
        {
            // Reference results come back null for null or empty input, and a value type gets its
            // default, as 0 from an empty JSON string.
            Assert.Null(SerializerHelper.SerializeBinary(null));
            Assert.Null(SerializerHelper.DeserializeBinary<object[]>(new byte[0]));
            Assert.Null(SerializerHelper.SerializeBois<byte[]>(null));
            Assert.Null(SerializerHelper.DeserializeBois<ELLATRAResponse>(null));
            Assert.Null(SerializerHelper.SerializeJSON<object>(null));
            Assert.Equal(0, SerializerHelper.DeserializeJSON<int>(""));
        }
        #endregion

        #region GeneralHelper
        [Fact]
        public void ReadMoneyToTextReadsVietnamese()
        {
            // Worked case: 3021215105 splits into 3 | 021 | 215 | 105, read as billions, millions,
            // thousands and units; a zero tens digit gives "linh".
            Assert.Equal("Ba tỷ hai mươi mốt triệu hai trăm mười lăm nghìn một trăm linh năm đồng", GeneralHelper.ReadMoneyToText(3021215105));
            Assert.Equal("Số tiền âm.", GeneralHelper.ReadMoneyToText(-1));
            Assert.Equal("Không đồng.", GeneralHelper.ReadMoneyToText(0));
            Assert.Equal("Số tiền quá lớn.", GeneralHelper.ReadMoneyToText(9E+15));
        }

        /// <summary>
        /// Count is a nullable int, so the test can check that ToDataTable types the column as
        /// plain int and stores null as DBNull.
        /// </summary>
        private class Row
        {
            public string Name { get; set; }
            public int? Count { get; set; }
        }

        [Fact]
        public void TextAndCollectionHelpers()
        {
            Assert.Equal("Duong Dan da", GeneralHelper.ConvertToUnSign("Đường Dẫn đá"));

            DataTable table = new List<Row> { new Row { Name = "a", Count = 2 }, new Row { Name = "b" } }.ToDataTable();
            Assert.Equal(typeof(int), table.Columns["Count"].DataType);
            Assert.Equal(2, table.Rows[0]["Count"]);
            Assert.Equal(DBNull.Value, table.Rows[1]["Count"]);

            // Without the prefix, or with null input, the result is an empty string rather than
            // null.
            Assert.Equal("1.2", GeneralHelper.GetValueAfterPrefix("ver_1.2", "ver_"));
            Assert.Equal("", GeneralHelper.GetValueAfterPrefix("1.2", "ver_"));
            Assert.Equal("", GeneralHelper.GetValueAfterPrefix(null, "ver_"));

            // Repeats are counted: {1,2,2} and {1,1,2} hold the same values but differ, and an
            // extra copy makes the lists unequal.
            Assert.True(GeneralHelper.UnorderedEqual(new[] { 1, 2, 2, 3 }, new[] { 2, 3, 1, 2 }));
            Assert.False(GeneralHelper.UnorderedEqual(new[] { 1, 2, 2 }, new[] { 1, 1, 2 }));
            Assert.False(GeneralHelper.UnorderedEqual(new[] { 1, 2 }, new[] { 1, 2, 2 }));
        }

        [Fact]
        public void FileHashAndContents()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "abc");
            // The expected hash is the uppercase hex MD5 of the bytes "abc".
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", GeneralHelper.GetHashFromFile(path));
            // GetBinaryContents gives the file's bytes wrapped in Bois rather than raw, so they
            // are read back as byte[] to get 97, 98, 99.
            Assert.Equal(new byte[] { 97, 98, 99 }, SerializerHelper.DeserializeBois<byte[]>(GeneralHelper.GetBinaryContents(new FileInfo(path))));
            File.Delete(path);
        }
        #endregion
    }
}
