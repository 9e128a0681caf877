/*
 * Independent static helpers that share no state. Within this class, the only calls between
 * methods are ReadMoneyToText using ReadHundredNumber for each group of digits. GetBinaryContents
 * hands file bytes to SerializerHelper for Bois encoding. The money routine splits a value into
 * three-digit groups, spells each non-zero group followed by its group word, and then appends a
 * suffix.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using System;
using NORRIRIA.Extension;
using ComponentModel = System.ComponentModel;

namespace NORRIRIA.UpdateAPI.Helper
{
    public static class GeneralHelper
    {
        //Hàm đọc số thành tiền theo ngôn ngữ Việt Nam
        public static string ReadMoneyToText(double money, string suffix = "đồng")
        {
            // Index i holds the word placed after the group worth 1000^i, and index 0 adds
            // nothing.
            string[] rn ={ "", " nghìn", " triệu", " tỷ", " nghìn tỷ", " triệu tỷ" };
            int lan, i;
            double so;
            string str = string.Empty;
            // Three-digit groups, lowest first: viTri[0] holds the units group and viTri[5] the
            // multiple of 10^15.
            int[] viTri = new int[6];
            if (money < 0) { return "Số tiền âm."; }
            else if (money.Equals(0)) { return "Không đồng."; }
            else
            {
                if (money > 0)
                {
                    so = money;
                }
                else
                {
                    so = -money;
                }
                // Input is capped just under 9 × 10^15, so the top group viTri[5] is at most 8.
                if (money > 8.999999999999999E+15)
                {
                    return "Số tiền quá lớn.";
                }

                // Example: 1,250,005 gives viTri[5], viTri[4] and viTri[3] = 0, viTri[2] = 1,
                // viTri[1] = 250 and viTri[0] = 5. The int casts drop any fraction.
                viTri[5] = (int)(so / 1.0E+15);
                so = so - viTri[5] * 1.0E+15;
                viTri[4] = (int)(so / 1.0E+12);
                so = so - viTri[4] * 1.0E+12;
                viTri[3] = (int)(so / 1.0E+09);
                so = so - viTri[3] * 1.0E+09;
                viTri[2] = (int)(so / 1.0E+06);
                // The millions group is not subtracted from so, so the two lower groups are taken
                // with modulo instead.
                viTri[1] = (int)((so % 1.0E+06) / 1000);
                viTri[0] = (int)(so % 1000);
                // lan is the highest non-zero group, so leading empty groups add no words; for
                // 1,250,005 it is 2.
                if (viTri[5] > 0)
                {
                    lan = 5;
                }
                else if (viTri[4] > 0)
                {
                    lan = 4;
                }
                else if (viTri[3] > 0)
                {
                    lan = 3;
                }
                else if (viTri[2] > 0)
                {
                    lan = 2;
                }
                else if (viTri[1] > 0)
                {
                    lan = 1;
                }
                else
                {
                    lan = 0;
                }
                // Walks from the top group down. A zero group adds neither digits nor its group
                // word, so 1,000,005 reads the millions and then the units with nothing between
                // them.
                for (i = lan; i >= 0; i--)
                {
                    str += ReadHundredNumber(viTri[i]);
                    if (viTri[i] != 0) str += rn[i];
                }
                str = string.Format("{0} {1}", str.Trim(), suffix);
                // Capitalises only the first character of the trimmed words followed by the
                // suffix.
                return str.Substring(0, 1).ToUpper() + str.Substring(1);
            }
        }

        //Hàm đọc số có 3 chữ số
        private static string ReadHundredNumber(int hundredNumber)
        {
            string[] rch ={ " không", " một", " hai", " ba", " bốn", " năm", " sáu", " bảy", " tám", " chín" };
            string str = "";
            int tram, chuc, donvi;
            // Splits 0–999 into its hundreds, tens and units digits; for 215 these are 2, 1 and 5.
            tram = hundredNumber / 100;
            chuc = (hundredNumber % 100) / 10;
            donvi = hundredNumber % 10;
            // An all-zero group yields an empty string, which is how ReadMoneyToText skips it.
            if (tram == 0 && chuc == 0 && donvi == 0) return "";
            if (tram != 0)
            {
                str += rch[tram] + " trăm";
                // A hundreds digit followed by zero tens and non-zero units inserts " linh", as
                // for 105.
                if ((chuc == 0) && (donvi != 0)) str += " linh";
            }
            if ((chuc != 0) && (chuc != 1))
            {
                str += rch[chuc] + " mươi";
                if ((chuc == 0) && (donvi != 0)) str += " linh";
            }
            // A tens digit of 1 uses its own word instead of the digit word followed by " mươi".
            if (chuc == 1) str += " mười";
            // Units 1 becomes " mốt" after tens 2–9 (21, but not 11 or 101). Units 5 becomes "
            // lăm" after any non-zero tens digit (15 and 25, but not 105). So 215 reads " hai trăm
            // mười lăm".
            switch (donvi)
            {
                case 1:
                    if ((chuc != 0) && (chuc != 1))
                    {
                        str += " mốt";
                    }
                    else
                    {
                        str += rch[donvi];
                    }
                    break;
                case 5:
                    if (chuc == 0)
                    {
                        str += rch[donvi];
                    }
                    else
                    {
                        str += " lăm";
                    }
                    break;
                default:
                    if (donvi != 0)
                    {
                        str += rch[donvi];
                    }
                    break;
            }
            return str;
        }

        //Hàm bỏ dấu
        public static string ConvertToUnSign(string s)
        {
            Regex regex = new Regex(@"\p{IsCombiningDiacriticalMarks}+");
            // FormD decomposition splits each accented letter into a base letter plus combining
            // marks, and the regex then removes those marks.
            string temp = s.Normalize(NormalizationForm.FormD);
            // The stroked d letters U+0111 and U+0110 do not decompose, so they are mapped to
            // plain d and D by hand.
            return regex.Replace(temp, String.Empty).Replace('\u0111', 'd').Replace('\u0110', 'D');
        }

        //Hàm đổ list vào datatable
        public static DataTable ToDataTable<T>(this List<T> iList)
        {
            DataTable dataTable = new DataTable();
            // Makes one column per property that TypeDescriptor reports for T, in descriptor
            // order. An empty list still yields the columns with no rows.
            ComponentModel.PropertyDescriptorCollection propertyDescriptorCollection = ComponentModel.TypeDescriptor.GetProperties(typeof(T));
            for (int i = 0; i < propertyDescriptorCollection.Count; i++)
            {
                ComponentModel.PropertyDescriptor propertyDescriptor = propertyDescriptorCollection[i];
                Type type = propertyDescriptor.PropertyType;

                // DataColumn does not accept a Nullable<T> type, so the underlying value type is
                // used instead.
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                    type = Nullable.GetUnderlyingType(type);

                dataTable.Columns.Add(propertyDescriptor.Name, type);
            }
            // One buffer is reused for every row, which works because Rows.Add copies the values
            // into the new row.
            object[] values = new object[propertyDescriptorCollection.Count];
            foreach (T iListItem in iList)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = propertyDescriptorCollection[i].GetValue(iListItem);
                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }

        //Hàm cắt chuỗi theo ký tự truyền vào
        public static string GetValueAfterPrefix(string source, string prefix)
        {
            try
            {
                var valueOutput = "";
                // Null arguments, or a source that lacks the prefix, give an empty string.
                if (prefix != null && source != null)
                {
                    if (source.Contains(prefix))
                    {
                        // Replace removes every occurrence, not only a leading one: source "a-b-c"
                        // with prefix "-" gives "abc". An empty prefix makes Replace throw, and
                        // the catch turns that into an empty string.
                        valueOutput = source.Replace(prefix, "");
                    }
                }
                return valueOutput;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Compares the collections as multisets using T's default equality, so [1, 1, 2] equals
        /// [2, 1, 1] but not [1, 2, 2]. A null collection or a null item throws, because Count and
        /// Dictionary keys are used directly.
        /// </summary>
        public static bool UnorderedEqual<T>(ICollection<T> a, ICollection<T> b)
        {
            // Require that the counts are equal
            if (a.Count != b.Count)
            {
                return false;
            }
            // Initialize new Dictionary of the type
            Dictionary<T, int> d = new Dictionary<T, int>();
            // Add each key's frequency from collection A to the Dictionary
            foreach (T item in a)
            {
                int c;
                if (d.TryGetValue(item, out c))
                {
                    d[item] = c + 1;
                }
                else
                {
                    d.Add(item, 1);
                }
            }
            // Add each key's frequency from collection B to the Dictionary
            // Return early if we detect a mismatch
            foreach (T item in b)
            {
                int c;
                if (d.TryGetValue(item, out c))
                {
                    // A count already at zero means b holds more copies of this item than a does.
                    if (c == 0)
                    {
                        return false;
                    }
                    d[item] = c - 1;
                }
                else
                {
                    // Not in dictionary
                    return false;
                }
            }
            // Verify that all frequencies are zero
            foreach (int v in d.Values)
            {
                if (v != 0)
                {
                    return false;
                }
            }
            // We know the collections are equal
            return true;
        }

        /// <summary>
        /// Returns the MD5 of the file contents as 32 uppercase hex characters with no separators.
        /// </summary>
        public static string GetHashFromFile(string fileName)
        {
            using (var fs = File.OpenRead(fileName))
            {
                using (var md5 = MD5.Create())
                {
                    return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", string.Empty);
                }
            }
        }

        /// <summary>
        /// Reads the whole file into memory and returns it Bois-encoded rather than raw, so
        /// DeserializeBois&lt;byte[]&gt; is needed to get the original bytes back.
        /// </summary>
        public static byte[] GetBinaryContents(FileSystemInfo fileObject)
        {
            byte[] tempBytes;
            using (var openStream = File.OpenRead(fileObject.FullName))
            {
                using (BinaryReader br = new BinaryReader(openStream))
                {
                    tempBytes = br.ReadBytes((int)openStream.Length);
                }
            }
            return SerializerHelper.SerializeBois(tempBytes);
        }
    }
}
