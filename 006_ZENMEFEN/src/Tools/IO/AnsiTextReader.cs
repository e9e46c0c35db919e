/*
 * Reads a whole file as text by widening each byte to the char of the same value, so byte 0xE9
 * becomes U+00E9 with no code page applied, and splits the result into lines.
 */
using System;
using System.IO;

namespace ZENMEFEN.Tools.IO
{
	[System.Diagnostics.DebuggerStepThrough]
	public class AnsiTextReader
	{
		public string _FileContent;
		string _FilePath;


		public AnsiTextReader()
		{
			
		}

		public AnsiTextReader(string FilePath)
		{
			this._FilePath=FilePath;
			this._FileContent=this.LoadFromFile(FilePath);
		}

		public string[] GetLines()
		{
			return this.GetLines(_FileContent);
		}

		/// <summary>
		/// Turns CRLF into LF before splitting, so "a\r\nb\n" gives "a", "b" and a trailing empty
		/// string; a lone CR is kept.
		/// </summary>
		public string[] GetLines(string FileContent)
		{
			return FileContent.Replace("\r\n","\n").Split("\n".ToCharArray());
		}

		public string FileContent
		{
			get
			{
				return _FileContent;
			}
		}

		public string LoadFromFile()
		{
			_FileContent=LoadFromFile(_FilePath);
			return _FileContent;
		}

		public string FilePath
		{
			get{return _FilePath;}
			set{_FilePath=value;}
		}

		public string LoadFromFile(string FilePath)
		{
			using (FileStream FS=File.OpenRead(FilePath))
			{
				Byte[] FileBuffer=new Byte[FS.Length];
				FS.Read(FileBuffer,0,(int)FS.Length);
				char[] UnicodeContent=new char[FileBuffer.Length];
				Array.Copy(FileBuffer,UnicodeContent,FileBuffer.Length);
				return new string(UnicodeContent);
			}
		}
	}
}
