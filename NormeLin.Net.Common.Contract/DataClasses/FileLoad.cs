/*
 * Holds a file's bytes, content type and suggested name, and turns them to and from one text of
 * content type, file name and Base64 data joined by '|'; the string constructor parses that text,
 * while ToString and the implicit string conversion produce it.
 */
using System;

namespace NormeLin.Net.Common.Contract.DataClasses
{
    public class FileLoad
    {
        public byte[] Data { get; set; }   // File Content
        public string ContentType { get; set; }   // Content-Type

        public string FileName { get; set; }  // SuggestedFileName

        /// <summary>
        /// Limits the Base64 text length, not the byte count: 10,000,000 characters are about
        /// 7,500,000 bytes, since Base64 writes 4 characters for every 3 bytes.
        /// </summary>
        private const int MAX_FILE_SIZE = 10000000;

        public FileLoad()
        { 
        }

        public FileLoad(string fileData)
        {
            if (string.IsNullOrEmpty(fileData)) return;

            string[] vals = fileData.Split('|');

            // Only text with exactly three parts fills the properties; any other count leaves all
            // three null.
            if (vals.Length == 3)
            {
                ContentType = vals[0];
                FileName = vals[1];
                Data = Convert.FromBase64String(vals[2]);
            }

        }

        public static implicit operator FileLoad(string fileData) { return new FileLoad(fileData); }
        public static implicit operator string(FileLoad fileData)
        {
            if (fileData == null)
                return null;

            string b64 = Convert.ToBase64String(fileData.Data);
            if (b64.Length > MAX_FILE_SIZE)
                throw new ArgumentException("Datei zu groß!", "fileData");

            return string.Format("{0}|{1}|{2}", fileData.ContentType, fileData.FileName, b64);
        }

        public override string ToString()
        {
            if (Data == null)
                return null;

            string b64 = Convert.ToBase64String(Data);
            if (b64.Length > MAX_FILE_SIZE)
                throw new ArgumentException("Datei zu groß!", "fileData");

            return string.Format("{0}|{1}|{2}", ContentType, FileName, b64);
        }
    }
}
