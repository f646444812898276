/*
 * Reads a whole file as text or as raw bytes. Both methods return null for a null or empty path,
 * for a missing file, or for any exception, and the exception is logged through LogUtility as an
 * error.
 */
using System;
using System.IO;

namespace VLabPlatform
{
    static class FileReader
    {
        public static string ReadStringFromFile(string filePath)
        {
            // Returning null here means callers cannot tell a missing file from a failed read,
            // because both give null.
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return null;
            }

            try
            {
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                fs.Seek(0, SeekOrigin.Begin);
                // A StreamReader with no encoding argument decodes UTF-8 and switches encoding if
                // a byte-order mark is present.
                StreamReader streamReader = new StreamReader(fs);
                string content = streamReader.ReadToEnd();
                streamReader.Close();
                fs.Close();
                return content;
            }
            catch (Exception e)
            {
                LogUtility.LogError("[FileReader] ReadStringFromFile exception: {0}\r\n{1}", e.Message, e.StackTrace);
                return null;
            }
        }

        public static byte[] ReadBytesFromFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return null;
            }
            try
            {
                FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                fileStream.Seek(0, SeekOrigin.Begin);
                // The buffer is sized from the stream length, so an empty file yields a
                // zero-length array rather than null.
                byte[] binary = new byte[fileStream.Length];
                fileStream.Read(binary, 0, (int)fileStream.Length);
                fileStream.Close();

                return binary;
            }
            catch (Exception e)
            {
                LogUtility.LogError("[FileReader] ReadBytesFromFile exception: {0}\r\n{1}", e.Message, e.StackTrace);
                return null;
            }
        }
    }
}
