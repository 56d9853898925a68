/*
 * Maps each whitespace-separated word to a command by its length, from 2 for '.' to 9 for ']';
 * words of any other length are ignored.
 */
using System;
using System.Linq;
using System.Text;
using GaldeTix.Brainfuck.Compiler;

namespace GaldeTix.Brainfuck.SubLanguages
{
	public class Wordfuck : SubLanguage
	{
		public override string CompileToBrainfuck(CompilerOptions options, string source)
		{
			StringBuilder builder = new StringBuilder();

			// Consecutive separators produce empty pieces of length 0, which match no case. For
			// example, "hello ab" gives ',' for the five-letter word and '.' for "ab".
			string[] toks = source.Split(new[] { ' ', '\n', '\r', '\t' });
			for (int i = 0; i < toks.Length; i++)
				switch (toks[i].Length - 2)
				{
					case 0: builder.Append('.'); break;
					case 1: builder.Append('-'); break;
					case 2: builder.Append('+'); break;
					case 3: builder.Append(','); break;
					case 4: builder.Append('>'); break;
					case 5: builder.Append('<'); break;
					case 6: builder.Append('['); break;
					case 7: builder.Append(']'); break;
				}

			return builder.ToString();
		}
	}
}
