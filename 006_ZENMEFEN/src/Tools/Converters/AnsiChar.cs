/*
 * Pairs a single-byte character code with a Unicode character, plus a text direction and two
 * flags, so converters can look up one side from the other. The constructors differ only in which
 * of these they take. Byte codes are cast to char, and int Unicode codes go through
 * Convert.ToChar. Direction defaults to RightToLeft and the end-character flag to false.
 * GetUnicodeConvertChar yields the string to emit for the code.
 */
using System;

namespace ZENMEFEN.Tools.Converters
{
	public class AnsiChar
	{
		public AnsiChar(char AnsiCharecter)
		{
			this._Direction=AnsiCharDirectionEnum.RightToLeft;
			this.AnsiCharecter=AnsiCharecter;
			IsFarsiEndChar=false;
		}


		public AnsiChar(byte AnsiCharCode,char UniCharecter)
		{
			this._Direction=AnsiCharDirectionEnum.RightToLeft;
			this.AnsiCharecter=(char)AnsiCharCode;
			this.UniCharecter=UniCharecter;
			IsFarsiEndChar=false;
		}

		public AnsiChar(byte AnsiCharCode,int UniCharCode)
		{
			this._Direction=AnsiCharDirectionEnum.RightToLeft;
			this.AnsiCharecter=(char)AnsiCharCode;
			// Convert.ToChar throws OverflowException for codes below 0 or above 65535, so an
			// out-of-range Unicode code fails construction.
			this.UniCharecter=Convert.ToChar(UniCharCode);
			IsFarsiEndChar=false;
			Direction=AnsiCharDirectionEnum.RightToLeft;
		}


		public AnsiChar(char AnsiCharecter,char UniCharecter)
		{
			this._Direction=AnsiCharDirectionEnum.RightToLeft;
			this.AnsiCharecter=AnsiCharecter;
			this.UniCharecter=UniCharecter;
			IsFarsiEndChar=false;
		}


		public AnsiChar(byte AnsiCharCode,char UniCharecter,AnsiCharDirectionEnum Direction)
		{
			this._Direction=AnsiCharDirectionEnum.RightToLeft;
			this.AnsiCharecter=(char)AnsiCharCode;
			this.UniCharecter=UniCharecter;
			this.Direction=Direction;
			IsFarsiEndChar=false;
		}


		public AnsiChar(byte AnsiCharCode,int UniCharCode,AnsiCharDirectionEnum Direction)
		{
			this._Direction=AnsiCharDirectionEnum.RightToLeft;
			this.AnsiCharecter=(char)AnsiCharCode;
			this.UniCharecter=Convert.ToChar(UniCharCode);
			IsFarsiEndChar=false;
			this.Direction=Direction;
		}


		public AnsiChar(byte AnsiCharCode,int UniCharCode,bool IsFarsiEndChar)
		{
			this._Direction=AnsiCharDirectionEnum.RightToLeft;
			this.AnsiCharecter=(char)AnsiCharCode;
			this.UniCharecter=Convert.ToChar(UniCharCode);
			this.IsFarsiEndChar=IsFarsiEndChar;
		}
		
		
		public AnsiChar(char AnsiCharecter,char UniCharecter,bool IsFarsiEndChar)
		{
			this._Direction=AnsiCharDirectionEnum.RightToLeft;
			this.AnsiCharecter=AnsiCharecter;
			this.UniCharecter=UniCharecter;
			this.IsFarsiEndChar=IsFarsiEndChar;
		}

		
		public AnsiChar(byte AnsiCharCode,char UniCharecter,AnsiCharDirectionEnum Direction,bool IsFarsiEndChar)
		{
			this._Direction=AnsiCharDirectionEnum.RightToLeft;
			this.AnsiCharecter=(char)AnsiCharCode;
			this.UniCharecter=UniCharecter;
			this.Direction=Direction;
			this.IsFarsiEndChar=IsFarsiEndChar;
		}

		/// <summary>
		/// Returns UniCharecter as a one-character string, except that byte code 242 yields the
		/// fixed two-character string instead, whatever UniCharecter holds.
		/// </summary>
		public string GetUnicodeConvertChar()
		{
			string character=UniCharecter.ToString();

			if (AnsiCharCode==242)
			{
				character="لا";
			}

			return character;
		}

		/// <summary>
		/// Truncates AnsiCharecter to its low 8 bits, so a char above 255 such as U+0142 reports
		/// code 0x42; a value built from a byte round-trips unchanged.
		/// </summary>
		public byte AnsiCharCode
		{
			get
			{
				return (byte)this.AnsiCharecter;
			}
		}

		public AnsiCharDirectionEnum Direction
		{
			get{return _Direction;}
			set{_Direction=value;}
		}

		/// <summary>
		/// No constructor sets this, so it stays false until assigned.
		/// </summary>
		public bool IsFarsiCharecter
		{
			get{return _IsFarsiCharecter;}
			set{_IsFarsiCharecter=value;}
		}

		public char AnsiCharecter;
		public char UniCharecter;
		public bool IsFarsiEndChar;

		public int UniCharCode
		{
			get
			{
				return (int)UniCharecter;
			}
		}

		private AnsiCharDirectionEnum _Direction;
		private bool _IsFarsiCharecter;

	}
}
