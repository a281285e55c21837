/*
 * Reads the tail of a text file that another process may still be writing to, and splits it into
 * CRLF-separated lines.
 */
using System;
using System.IO;
using System.Text;

namespace Telvibex.Common
{
	public class TextFileHelper
	{
		/// <summary>
		/// by answer: https://stackoverflow.com/questions/9488160/read-last-nth-line-of-a-file
		/// </summary>
		/// <param name="filepath"></param>
		/// <param name="maxReturnSize"></param>
		/// <param name="encoding"></param>
		/// <param name="info"></param>
		/// <returns></returns>
		public static string[] ReadCurrentLinesFromTextfile(string filepath, long? maxReturnSize, Encoding encoding, ref string info)
		{
			try
			{
				if (File.Exists(filepath) == false)
				{
					throw new Exception($"file ({filepath}) not exist");
				}

				FileInfo fileInfo = new FileInfo(filepath);
				fileInfo.Refresh(); //Gets the current file info from disk

				long length = fileInfo.Length;

				// maxReturnSize counts bytes, not characters. With a 1000-byte file and
				// maxReturnSize 300, the first 700 bytes are read and discarded and the last 300
				// are decoded. A null maximum, or one at least the file length, reads the whole
				// file.
				long? skipLenOfChars = maxReturnSize == null ? null : (length - maxReturnSize.Value);

				using (FileStream fileStream = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					string readString;

					if (skipLenOfChars != null && skipLenOfChars.Value > 0)
					{
						var buffer = new Byte[skipLenOfChars.Value];
						fileStream.Read(buffer, 0, (int) skipLenOfChars.Value);

						var lastChars = (int) (fileInfo.Length - skipLenOfChars.Value);
						byte[] readSource = new byte[lastChars];
						fileStream.Read(readSource, 0, lastChars);
						readString = new string(encoding.GetChars(readSource));

						// Text up to and including the first CRLF is dropped, because the cut
						// usually lands inside a line.
						int startOfRealLogData = readString.IndexOf("\r\n", StringComparison.CurrentCulture);
						if (startOfRealLogData >= 0)
						{
							readString = readString.Substring(startOfRealLogData + 2);
						}
					}
					else
					{
						var readSource = new Byte[fileInfo.Length];
						fileStream.Read(readSource, 0, (int) fileInfo.Length);
						readString = new string(encoding.GetChars(readSource));
					}

					// Empty lines are removed. On any exception, info receives the message and the
					// method returns null.
					return readString.Split(new[] {"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
				}
			}
			catch (Exception exception)
			{
				info = exception.Message;
				return null;
			}
		}
	}
}
