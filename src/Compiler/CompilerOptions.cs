/*
 * Holds the settings for one compile or interpreter run. It is a struct, so each copy that is
 * passed around is independent of the others.
 */
namespace GaldeTix.Brainfuck.Compiler
{
	public struct CompilerOptions
	{
		public bool Optimize;
		public bool PrintNumbers;
		public bool Debug;
		public bool UseCLIArgs;
		/// <summary>
		/// A value of 0 or less makes Module.Main and BuildHead use 1024 cells.
		/// </summary>
		public int MemorySize;
		public bool CSharpIntermediate;
		/// <summary>
		/// null means plain Brainfuck; any other value is upper-cased and looked up in
		/// SubLanguage.SubLanguages.
		/// </summary>
		public string SubLanguage;
		public bool BrainfuckIntermediate;

		public CompilerOptions(bool optimize, bool printNums, bool debug, bool cliArgs,
			int memSz, bool csipl, string subLang, bool bfipl)
		{
			this.Optimize              = optimize;
			this.PrintNumbers          = printNums;
			this.Debug                 = debug;
			this.UseCLIArgs            = cliArgs;
			this.MemorySize            = memSz;
			this.CSharpIntermediate    = csipl;
			this.SubLanguage           = subLang;
			this.BrainfuckIntermediate = bfipl;
		}
	}
}
