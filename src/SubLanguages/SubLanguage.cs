/*
 * The base type for dialects that are translated into Brainfuck before running or compiling. Its
 * static registry maps upper-case names to shared instances and is filled on first use of the
 * class. CompileInternal upper-cases the requested name and looks it up here. "TOWAFNF" and its
 * long name point to the same instance.
 */
using GaldeTix.Brainfuck.Compiler;
using System.Collections.Generic;

namespace GaldeTix.Brainfuck.SubLanguages
{
	public abstract class SubLanguage
	{
		static SubLanguage()
		{
			SubLanguages = new Dictionary<string, SubLanguage>();

			SubLanguages.Add("REVERSEFUCK",             new ReverseFuck());
			SubLanguages.Add("ALPHUCK",                 new Alphuck());
			SubLanguages.Add("BINARYFUCK",              new Binaryfuck());
			SubLanguages.Add("ZZZ",                     new ZZZ());
			SubLanguages.Add("OOK!",                    new Ook());
			SubLanguages.Add("BLUB",                    new Blub());
			SubLanguages.Add("TROLLSCRIPT",             new TrollScript());
			SubLanguages.Add("VERBOSEFUCK",             new VerboseFuck());
			SubLanguages.Add("WORDFUCK",                new Wordfuck());
			SubLanguages.Add("PIKALANG",                new Pikalang());
			SubLanguages.Add("TOWAFNF",                 new ThereOnceWasAFishNamedFred());
			SubLanguages.Add("THERE_ONCE_WAS_A_FISH_NAMED_FRED",
			                 SubLanguages["TOWAFNF"]);
		}

		/// <summary>
		/// Returns the equivalent plain Brainfuck text, which CompileInternal then checks for
		/// balanced brackets.
		/// </summary>
		public abstract string CompileToBrainfuck(CompilerOptions options, string source);

		/// <summary>
		/// Lookups upper-case the requested name, so any key added here must be upper case to be
		/// found.
		/// </summary>
		public static Dictionary<string, SubLanguage> SubLanguages;
	}
}
