/*
 * Translates dialects in which each Brainfuck command is a fixed token. CompileToBrainfuck walks
 * the source and calls ReplaceToken at each position. ReplaceToken either skips a comment,
 * enforces the optional program start and end markers, or matches the longest command token and
 * moves the position to that token's last character. Characters that match nothing yield '\0' and
 * are dropped, so free text between tokens is ignored. All matching goes through TokenIsAt, which
 * follows IsCaseInsensitive.
 */
using GaldeTix.Brainfuck.Compiler;
using System;
using System.Linq;
using System.Text;

namespace GaldeTix.Brainfuck.SubLanguages
{
	public class TrivialBrainfuckSubstitution : SubLanguage
	{
		public TrivialBrainfuckSubstitution(string incrPtr, string decrPtr, string incrVal, string decrVal,
			string print, string read,
			string loop, string endLoop,
			string prgmStart, string prgmEnd,
			string cmtStart, string cmtEnd)
		{
			this.IncrPtr  = incrPtr;
			this.DecrPtr  = decrPtr;
			this.IncrVal  = incrVal;
			this.DecrVal  = decrVal;
			this.Print    = print;
			this.Read     = read;
			this.Loop     = loop;
			this.EndLoop  = endLoop;
			this.PrgmStart= prgmStart;
			this.PrgmEnd  = prgmEnd;
			this.CmtStart = cmtStart;
			this.CmtEnd   = cmtEnd;
		}
		/// <summary>
		/// This variant has no program markers and no comment delimiters.
		/// </summary>
		public TrivialBrainfuckSubstitution(string incrPtr, string decrPtr, string incrVal, string decrVal,
			string print, string read,
			string loop, string endLoop)
			: this(incrPtr, decrPtr, incrVal, decrVal, print, read, loop, endLoop, null, null, null, null)
		{ }

		/// <summary>
		/// A null token means that command does not exist in the dialect, and it is never matched.
		/// </summary>
		public string IncrPtr,
		              DecrPtr,
		              IncrVal,
		              DecrVal,
		              Print,
		              Read,
		              Loop,
		              EndLoop,
		              PrgmStart,
		              PrgmEnd,
		              CmtStart,
		              CmtEnd;

		public bool IsCaseInsensitive;

		/// <summary>
		/// Returns false if the token would run past the end of the source. Otherwise it compares
		/// the token character by character, upper-casing both sides when IsCaseInsensitive is set,
		/// so "ook." matches "OOK.".
		/// </summary>
		internal bool TokenIsAt(string source, int position, string token)
		{
			int endPos = position + token.Length;
			if (source.Length < endPos) return false;
			for (int i = 0; i < token.Length; i++)
			{
				if (this.IsCaseInsensitive)
				{
					if (char.ToUpperInvariant(source[i + position]) != char.ToUpperInvariant(token[i]))
						return false;
				}
				else
				{
					if (source[i + position] != token[i])
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns the first index at or after start where the token begins, or -1 if there is
		/// none.
		/// </summary>
		internal int FindToken(string source, int start, string token)
		{
			int endPos = start + token.Length;
			if (source.Length < endPos) return -1;

			for (int i = start; i <= source.Length - token.Length; i++)
			{
				if (this.TokenIsAt(source, i, token)) return i;
			}

			return -1;
		}

		/// <summary>
		/// Returns the Brainfuck character for the token at position, or '\0' when there is nothing
		/// to emit. On a match it leaves position on the token's last character.
		/// </summary>
		internal char ReplaceToken(string source, ref int position)
		{
			if (this.CmtStart != null && this.CmtEnd != null && this.TokenIsAt(source, position, this.CmtStart))
			{
				int foundPos = this.FindToken(source, position, this.CmtEnd);
				if (foundPos != -1)
				{
					// position is left on the comment end's last character. If no end is found,
					// position stays where it is and only the current character is skipped.
					position = foundPos + this.CmtEnd.Length - 1;
				}

				return '\0';
			}

			if (this.PrgmStart != null)
			{
				// The start marker is checked only at position 0; a source that does not begin
				// with it throws.
				if (position == 0 && !this.TokenIsAt(source, 0, this.PrgmStart)) throw new FormatException("Program Start not found.");
			}

			if (this.PrgmEnd != null)
			{
				// The end marker must close the program before any trailing white space; it is checked
				// from its position on, so a token that runs over that position can't skip the check.
				int endPos = source.Length - this.PrgmEnd.Length;
				while (endPos > 0 && char.IsWhiteSpace(source[endPos + this.PrgmEnd.Length - 1])) endPos--;
				// For example, with end marker "LL." and source "OOO LL.\n", endPos starts at 5,
				// skips the trailing newline to 4, and at 4 the marker is found.
				if (position >= endPos)
				{
					if (endPos < 0 || !this.TokenIsAt(source, endPos, this.PrgmEnd))
						throw new FormatException("Program End not found.");
				}
			}

			// The longest token that matches here wins, so in Pikalang "PIKA" beats "PI"; tokens
			// of equal length are tried in this fixed order.
			int len = 0;
			foreach (string tok in new[] { this.IncrPtr, this.DecrPtr, this.IncrVal, this.DecrVal, this.Print, this.Read, this.Loop, this.EndLoop })
				if (tok != null && tok.Length > len && this.TokenIsAt(source, position, tok))
					len = tok.Length;

			// Among tokens of the winning length, the first one in this order that matches is
			// used. When nothing matches, len stays 0 and no branch is taken.
			if (this.IncrPtr != null && this.IncrPtr.Length == len && this.TokenIsAt(source, position, this.IncrPtr))
			{
				position += this.IncrPtr.Length - 1;
				return '>';
			}
			if (this.DecrPtr != null && this.DecrPtr.Length == len && this.TokenIsAt(source, position, this.DecrPtr))
			{
				position += this.DecrPtr.Length - 1;
				return '<';
			}
			if (this.IncrVal != null && this.IncrVal.Length == len && this.TokenIsAt(source, position, this.IncrVal))
			{
				position += this.IncrVal.Length - 1;
				return '+';
			}
			if (this.DecrVal != null && this.DecrVal.Length == len && this.TokenIsAt(source, position, this.DecrVal))
			{
				position += this.DecrVal.Length - 1;
				return '-';
			}
			if (this.Print != null && this.Print.Length == len && this.TokenIsAt(source, position, this.Print))
			{
				position += this.Print.Length - 1;
				return '.';
			}
			if (this.Read != null && this.Read.Length == len && this.TokenIsAt(source, position, this.Read))
			{
				position += this.Read.Length - 1;
				return ',';
			}
			if (this.Loop != null && this.Loop.Length == len && this.TokenIsAt(source, position, this.Loop))
			{
				position += this.Loop.Length - 1;
				return '[';
			}
			if (this.EndLoop != null && this.EndLoop.Length == len && this.TokenIsAt(source, position, this.EndLoop))
			{
				position += this.EndLoop.Length - 1;
				return ']';
			}

			return '\0';
		}

		/// <summary>
		/// i is passed by reference, so ReplaceToken's advance plus the loop's i++ moves past the
		/// whole token. In Ook, "Ook. Ook?" sets i to 8, and the next pass starts at 9.
		/// </summary>
		public override string CompileToBrainfuck(CompilerOptions options, string source)
		{
			StringBuilder builder = new StringBuilder();

			for (int i = 0; i < source.Length; i++)
			{
				char ch = ReplaceToken(source, ref i);
				if (ch != '\0')
					builder.Append(ch);
			}

			return builder.ToString();
		}
	}
}
