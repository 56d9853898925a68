/*
 * Compiles Brainfuck, or a registered dialect first translated to Brainfuck, into a .NET assembly
 * by generating C# and passing it to the CodeDom C# compiler. The four public overloads differ
 * only in where the source comes from (a string or a file) and where the result goes (memory or
 * disk), and all of them call CompileInternal. CompileInternal resolves the output path, trims and
 * translates the source, checks bracket balance, and builds the C# text through Module.BuildHead,
 * BuildBody and BuildTail in that order. When an intermediate file is requested, it writes that
 * file and returns null instead of compiling, so callers must allow a null result.
 */
using GaldeTix.Brainfuck.SubLanguages;
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.Text;

namespace GaldeTix.Brainfuck.Compiler
{
	public static class BrainfuckCompiler
	{
		/// <summary>
		/// Both intermediate modes return null instead of producing an assembly, so they are
		/// rejected here before any work is done.
		/// </summary>
		public static Assembly CompileToMemoryFromSource(CompilerOptions options, string source)
		{
			if (options.CSharpIntermediate || options.BrainfuckIntermediate)
				throw new ArgumentException("Cannot use this overload when emitting to an intermediate file.", "options");

			// inMemory is true and no output path is given, so CompileInternal does not require
			// one and sets GenerateInMemory.
			CompilerResults res = CompileInternal(options, source, null, null, true);
			return res.CompiledAssembly;
		}
		public static Assembly CompileToMemoryFromFile(CompilerOptions options, string path)
		{
			if (options.CSharpIntermediate || options.BrainfuckIntermediate)
				throw new ArgumentException("Cannot use this overload when emitting to an intermediate file.", "options");

			CompilerResults res = CompileInternal(options, File.ReadAllText(path), path, null);
			return res.CompiledAssembly;
		}

		public static void CompileToFileFromSource(CompilerOptions options, string source, string outputPath)
		{
			CompilerResults res = CompileInternal(options, source, null, outputPath);
			// Only the first compiler error is reported, as the exception message; a null result
			// means an intermediate file was written instead.
			if (res != null && res.Errors.HasErrors)
				throw new InvalidOperationException(res.Errors[0].ToString());
		}
		public static void CompileToFileFromFile(CompilerOptions options, string path, string outputPath)
		{
			CompilerResults res = CompileInternal(options, File.ReadAllText(path), path, outputPath);
			if (res != null && res.Errors.HasErrors)
				throw new InvalidOperationException(res.Errors[0].ToString());
		}

		/// <summary>
		/// Returns the CodeDom results, or null when an intermediate file was written. Without
		/// outPath, a disk build takes its name from the input path, for example "prog.bf" becomes
		/// "prog.exe". Without either path it throws an ArgumentNullException naming "outPath",
		/// which Module.Main matches by that name.
		/// </summary>
		internal static CompilerResults CompileInternal(CompilerOptions options, string source, string path, string outPath, bool inMemory = false)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (outPath == null && !inMemory)
			{
				if (path == null)
					throw new ArgumentNullException("outPath", "An output path must be specified.");
				else
					outPath = Path.ChangeExtension(path, ".exe");
			}

			// Trimming happens before translation, so any program start or end markers in a
			// dialect can sit right at the string's edges.
			source = source.Trim();

			if (options.SubLanguage != null)
			{
				SubLanguage sl;

				// Registry keys are upper case, so for example "ook!" finds the "OOK!" entry.
				string lang = options.SubLanguage.ToUpperInvariant();
				if (!SubLanguages.SubLanguage.SubLanguages.ContainsKey(lang))
					throw new NotSupportedException("Language '" + options.SubLanguage + "' not available.");
				else
					sl = SubLanguages.SubLanguage.SubLanguages[lang];

					// From here on, source holds plain Brainfuck, and the bracket check below runs
					// on the translated text.
					source = sl.CompileToBrainfuck(options, source);
				
				if (options.BrainfuckIntermediate)
				{
					// The .bf file is written next to the output path and nothing is compiled.
					File.WriteAllText(Path.ChangeExtension(outPath, ".bf"), source);
					return null;
				}
			}
			else if (options.BrainfuckIntermediate)
				throw new InvalidOperationException("Cannot output brianfuck intermediate code if the language is plain brainfuck.");

			CompilerParameters prms;
			int i, st, en;

			st = en = 0;
			// Counting stops at a ']' that has no '[' before it, which is then reported as a closing
			// error.
			for (i = 0; i < source.Length && en <= st; i++)
			{
				if      (source[i] == '[') st++;
				else if (source[i] == ']') en++;
			}
			// For example, "[[]" ends with st=2 and en=1 and is reported as an opening error,
			// while "[]]" stops at its last ']' with st=1 and en=2 and is reported as a closing
			// error.
			if (st != en)
			{
				string side;
				if (st > en) side = "opening";
				else         side = "closing";

				throw new InvalidBrainfuckException("Invalid loop " + side + ".");
			}

			ICodeCompiler comp = (new Microsoft.CSharp.CSharpCodeProvider()).CreateCompiler();
			
			// The arguments are no referenced assemblies, the output file name, and whether to
			// include debug information.
			prms = new CompilerParameters(
				new string[0],
				outPath,
				options.Debug
			);

			prms.CompilerOptions   = options.Optimize ? "/optimize" : string.Empty;
			prms.GenerateExecutable= true;
			// True only for in-memory source, which has no path to write the assembly to.
			prms.GenerateInMemory  = outPath == null;
			// This must match the class name that Module.BuildHead emits.
			prms.MainClass         = "Program";

			StringBuilder builder = new StringBuilder();

			Module.BuildHead(options, builder);
			Module.BuildBody(options, builder, source);
			Module.BuildTail(options, builder);

			string code = builder.ToString();

			if (options.CSharpIntermediate)
			{
				// The generated C# is written as a .cs file next to the output path, and nothing
				// is compiled.
				File.WriteAllText(Path.ChangeExtension(outPath, ".cs"), code);
				return null;
			}

			// Compile errors are not thrown here; they are returned in the result's Errors
			// collection for the caller to inspect.
			return comp.CompileAssemblyFromSource(prms, code);
		}
	}
}
