/*
 * Serves as the command-line entry point and generates the C# that compiled programs consist of.
 * Main parses the arguments, prints the banner and any parse error, fills in the default memory
 * size, and then either runs the program with BrainfuckInterpreter or compiles it through
 * BrainfuckCompiler.CompileInternal, printing its diagnostics. The generated program is built on a
 * single StringBuilder by BuildHead, BuildBody and BuildTail, which must be called in that order.
 * The head opens the class and Main and declares an int tape with its pointer; the body emits one
 * statement per command; the tail closes both braces. Execute, IsExecutableCode and GetLanguage
 * are argument-handling helpers.
 */
using GaldeTix.Brainfuck;
using GaldeTix.Brainfuck.Compiler;
using GaldeTix.Brainfuck.Interpreter;
using GaldeTix.Brainfuck.Internal;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.CSharp;
using System.CodeDom.Compiler;

/// <summary>
/// Standard module.
/// </summary>
internal static class Module
{
	/// <summary>
	/// Main entry point.
	/// </summary>
	/// <param name="args">Command line arguments.</param>
	/// <returns>The application return value.</returns>
	internal static int Main(string[] args)
	{
		// The instance is created before parsing so that it is still usable for the banner check
		// if Parse throws.
		CommandLineOptions clo = new CommandLineOptions();
		string parseError = null, inp;
		try
		{
			clo = CommandLineOptions.Parse(args);
		}
		catch (Exception ex)
		{
			parseError = ex.Message;
		}

		// If parsing failed, clo is still the freshly constructed instance, so its default
		// NoBanner value decides whether the banner is shown.
		if (!clo.NoBanner)
		{
			Console.WriteLine("GaldeTix Brainfuck Compiler and Interpreter");
			Console.WriteLine("Copyright (C) GaldeTix 2014");
			Console.WriteLine();
		}
		if (parseError != null)
		{
			Console.WriteLine(parseError);
			// Every path through Main returns 0, including this error path.
			return 0;
		}

		if (clo.Help)
		{
			CommandLineOptions.PrintHelp();
		}
		// Help given without code or a path ends the run after printing the help text.
		if (clo.Path == null && clo.Code == null)
		{
			return 0;
		}

		int memSzDfl = clo.COptions.MemorySize;
		int memSz;
		// The memory size is written back into COptions so the compiler path uses the same size
		// the interpreter gets.
		if (memSzDfl == 0)
		{
			memSz = 1024;
		}
		else
		{
			memSz = memSzDfl;
		}
		clo.COptions.MemorySize = memSz;

		if (clo.ExecType == ExecutionType.Interpret)
		{
			BrainfuckInterpreter interpreter = new BrainfuckInterpreter(memSz);
			interpreter.PrintNumbers = clo.COptions.PrintNumbers;
			interpreter.SubLanguage = clo.COptions.SubLanguage;
			try
			{
				// A path takes precedence over inline code; when a path is set, the file's text is
				// read.
				inp = clo.Path;
			 	if (inp == null) inp = clo.Code;
				else             inp = File.ReadAllText(inp);

				interpreter.Execute(inp);
			}
			catch (Exception ex)
			{
				// The exact type is compared, so only InvalidBrainfuckException prints just its
				// message; every other exception, including subclasses, prints its full text with
				// the stack trace.
				Console.WriteLine(ex.GetType() == typeof(InvalidBrainfuckException) ? ex.Message : ex.ToString());
			}
		}
		else
		{
			try
			{
				inp = clo.Path;
			 	if (inp == null) inp = clo.Code;
				else             inp = File.ReadAllText(inp);

				// The input path is passed along so that a missing Out value can be derived from
				// it as a .exe name.
				CompilerResults res = BrainfuckCompiler.CompileInternal(clo.COptions, inp, clo.Path, clo.Out);
				if (res != null && res.Errors.HasErrors)
				{
					foreach (object err in res.Errors)
					{
						CompilerError ce;
						// Entries that are not exactly CompilerError are skipped.
						if (err.GetType() != typeof(CompilerError)
							|| (ce = err as CompilerError)     == null)
							continue;

						Console.WriteLine((ce.IsWarning ? "WARNING" : "ERROR")
										+ " " + ce.ErrorNumber
										+ " (" + ce.Column
										+ "; " + ce.Line
										+ ") " + ce.ErrorText);
					}
				}
			}
			catch (Exception ex)
			{
				string msg;
				if (ex.GetType() == typeof(InvalidBrainfuckException))
				{
					msg = ex.Message;
				}
				else if (ex.GetType() == typeof(ArgumentNullException) && (ex as ArgumentNullException).ParamName == "outPath")
				{
					// This matches the exception CompileInternal throws when neither an output
					// path nor an input path exists.
					msg = "An output path must be specified.";
				}
				else
				{
					msg = ex.ToString();
				}
				Console.WriteLine(msg);
			}
		}

		return 0;
	}

	/// <summary>
	/// Assumes code[i] == c and returns the length of the run of c that starts at i, counting
	/// code[i] itself. For example, "+++&gt;" with i=0 and c='+' returns 3. The result is always at
	/// least 1.
	/// </summary>
	internal static int FindChain(string code, int i, char c)
	{
		int len = i + 1;
		while (len < code.Length && code[len] == c)
			len++;
		
		return len - i;
	}

	/// <summary>
	/// Builds the 'head' (main function, initial values of the compiled Brainfuck program).
	/// </summary>
	/// <param name="options">The compiler options.</param>
	/// <param name="builder">The StringBuilder to write C# code into.</param>
	internal static void BuildHead(CompilerOptions options, StringBuilder builder)
	{
		int memSz = options.MemorySize;
		// BuildHead falls back to 1024 for sizes of 0 or less on its own, so it does not depend on
		// Main having applied the default.
		if (memSz <= 0) memSz = 1024;//arbitrary

		builder.Append("using System;"
					 + "static class Program{"
					 + "static int"
					 + "[] "
					 + "memory;"
					 + "static int memPtr;"
					 + "static void Main(string[] args){")
			   .Append("memory=new int["
					 + memSz)
			   .Append("];memPtr=");
			// The pointer starts in the middle of the tape, 512 for 1024 cells, so programs can
			// move left as well as right.
			builder.Append("memory.Length/2;");

		if (options.UseCLIArgs)
		{
			// Each character of each argument is stored rightward from the middle of the tape,
			// followed by a space, and then the pointer is reset to the middle. For example, the
			// arguments "ab" and "c" fill cells 512 to 516 with 'a', 'b', ' ', 'c', ' '.
			builder.Append("bool metFirst=false;for (int i=0;i<args.Length;i++){for (int j=0;j<args[i].Length;j++)memory[memPtr++]=args[i][j];memory[memPtr++]=\' \';}memPtr=memory.Length/2;");
		}
	}

	/// <summary>
	/// Builds the 'body' (the commands of the program).
	/// </summary>
	/// <param name="options">The compiler options.</param>
	/// <param name="builder">The StringBuilder to write C# code into.</param>
	/// <param name="code">The Brainfuck program.</param>
	internal static void BuildBody(CompilerOptions options, StringBuilder builder, string code)
	{
		// Characters that are not commands match no case and emit nothing, so they act as
		// comments. With Optimize set, runs of +, -, < and > are collapsed into one statement
		// each.
		for (int i = 0; i < code.Length; i++)
		{
			string prints;
			int optCnt;

			switch (code[i])
			{
				case ',':
					// Console.Read returns -1 at the end of input, and that value is stored in the
					// cell as is.
					prints = "memory[memPtr]=Console.Read()";
					builder.Append(prints).Append(';');
					break;
				case '-':
					if (options.Optimize)
					{
						optCnt = FindChain(code, i, '-');
						if (optCnt == 1)
						{
							prints = "memory[memPtr]--;";
						}
						else
						{
							prints = "memory[memPtr]-="
								   + optCnt
								   + "; ";
						}
						// For example, "---" emits "memory[memPtr]-=3; " and advances i by 2, so
						// the loop's i++ moves past the whole run.
						i += optCnt - 1;
					}
					else
					{
						prints = "memory[memPtr]--;";
					}
					builder.Append(prints);
					break;
				case '.':
					if (options.PrintNumbers)
					{
						prints = "memory[memPtr]";
					}
					else
					{
						prints = "(char)(memory[memPtr]&0xFFFF)";
					}
					builder.Append("Console.Write(").Append(prints).Append(");");
					break;
				case '<':
					if (options.Optimize)
					{
						optCnt = FindChain(code, i, '<');
						if (optCnt == 1)
						{
							prints = "memPtr--;";
						}
						else
						{
							prints = "memPtr-="
								   + optCnt
								   + ";";
						}
						i += optCnt - 1;
					}
					else
					{
						prints = "memPtr--;";
					}
					builder.Append(prints);
					break;
				case '>':
					if (options.Optimize)
					{
						optCnt = FindChain(code, i, '>');
						if (optCnt == 1)
						{
							prints = "memPtr++;";
						}
						else
						{
							prints = "memPtr+="
								   + optCnt
								   + ";";
						}
						i += optCnt - 1;
					}
					else
					{
						prints = "memPtr++;";
					}
					builder.Append(prints);
					break;
				case '+':
					if (options.Optimize)
					{
						optCnt = FindChain(code, i, '+');
						if (optCnt == 1)
						{
							prints = "memory[memPtr]++;";
						}
						else
						{
							prints = "memory[memPtr]+="
								   + optCnt
								   + ";";
						}
						i += optCnt - 1;
					}
					else
					{
						prints = "memory[memPtr]++;";
					}
					builder.Append(prints);
					break;
				case '[':
					// Brackets are assumed to be balanced here; CompileInternal checks this before
					// calling BuildBody.
					builder.Append("while(memory[memPtr]!=0){");
					break;
				case ']':
					builder.Append('}');
					break;
			}
		}
	}

	/// <summary>
	/// Builds the 'tail' (closings of the Main function and the class).
	/// </summary>
	/// <param name="options">The compiler options.</param>
	/// <param name="builder">The StringBuilder to write C# code into.</param>
	internal static void BuildTail(CompilerOptions options, StringBuilder builder)
	{
		// The two braces close Main and the Program class that BuildHead opened.
		builder.Append("}}");
	}

	/// <summary>
	/// Builds the whole Brainfuck 'app'.
	/// </summary>
	/// <param name="options">The compiler options.</param>
	/// <param name="builder">The StringBuilder to write C# code into.</param>
	/// <param name="bfCode">The Brainfuck program.</param>
	internal static void BuildCode(CompilerOptions options, StringBuilder builder, string bfCode)
	{
		// Uses the same order as CompileInternal, but with no bracket check.
		BuildHead(options, builder);
		BuildBody(options, builder, bfCode);
		BuildTail(options, builder);
	}

	/// <summary>
	/// Returns false, meaning the argument is treated as a path, only when it has an extension and
	/// contains no space. "prog.bf" is a path, "+++ ." is code, and any exception from
	/// Path.GetExtension also counts as code.
	/// </summary>
	internal static bool IsExecutableCode(string str)
	{
		try
		{
			return !(!string.IsNullOrEmpty(Path.GetExtension(str)) && !str.Contains(" "));
		}
		catch (Exception)
		{
			return true;
		}
	}

	internal static void Execute(string[] args, ref CommandLineOptions clo)
	{
		// Forces interpreter mode. args[0] is skipped, the last argument is the code or path, and
		// every argument in between must be a flag.
		clo.ExecType = ExecutionType.Interpret;
		
		int argLen = args.Length,
		    last;

		if (argLen < 2) throw new FormatException("Invalid argument syntax.");
		last = argLen - 1;
		
		// Loops over the flags between the first and last argument; k stays one ahead of i to
		// check that a value follows before the last argument.
		for (int i = 1, k = 2; i < args.Length - 1; i++, k++)
		{
			// Leading '-' and '/' are stripped and the rest is upper-cased, so "/msize" becomes
			// "MSIZE".
			string str = args[i].TrimStart('-', '/').ToUpperInvariant();
			
			if (str == "P" || str == "PN" || str == "PNUM" || str == "PRINTNUM"
					       || str == "PRINTNUMS" || str == "PRINTNUMBERS")
				clo.COptions.PrintNumbers = true;
			else if (str == "N" || str == "NB" || str == "NOB" || str == "NOBANNER")
				clo.NoBanner = true;
			else if (str == "L" || str == "LANG" || str == "LANGUAGE")
			{
				// k is the index of the flag's value, which may not be the last argument because
				// that one is reserved for the code. ["i","-l","ook!","x.ook"] takes "ook!" as the
				// language, while ["i","-l","x.ook"] throws.
				if (args.Length - 1 <= k) throw new FormatException("Language expected.");
				else
				{
					i++;
					k++;

					clo.COptions.SubLanguage = args[i];
				}
			}
			else if (str == "M" || str == "MS" || str == "MEMS" || str == "MSZ" || str == "MSIZE"
			                    || str == "MEMSIZE" || str == "MEMORYSIZE")
			{
				if (args.Length - 1 <= k) throw new FormatException("Memory size value expected.");
				else
				{
					// Consumes the next argument as the memory size.
					i++;
					k++;

					// The value is parsed with the invariant culture, and zero or negative sizes
					// are rejected.
					if (!int.TryParse(args[i], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out clo.COptions.MemorySize))
						throw new FormatException("Number expected, got '" + args[i] + "'.");
					else if (clo.COptions.MemorySize <= 0)
						throw new FormatException("Memory size must be greater than 0.");
				}
			}
			else throw new FormatException("Invalid argument '" + str + "'.");
		}

		if (IsExecutableCode(args[last])) // is Code
			clo.Code = args[last];
		else
		{
			try
			{
				// If GetFullPath throws, the argument falls back to being treated as inline code.
				clo.Path = Path.GetFullPath(args[last]);
			}
			catch (Exception)
			{
				clo.Code = args[last];
			}
		}
		if (clo.Path != null && !File.Exists(clo.Path))
		{ // allow this to occour; the file might not exist yet but the source supplied using command line args...
			Console.WriteLine("File '" + clo.Path + "' not found.");
		}
	}

	internal static string GetLanguage(string ext)
	{
		// The extension may be given with or without its dot and in any case, so ".Ook" returns
		// "OOK!". The result is a SubLanguage.SubLanguages key, and null means plain Brainfuck,
		// both for "BF" and for any unknown extension.
		ext = ext.TrimStart('.').ToUpperInvariant();
		if (ext == "BF") return null;
		if (ext == "MF") return "MINIFUCK";
		if (ext == "DF") return "DEADFISH";
		if (ext == "AF" || ext == "AP" || ext == "APH") return "ALPHUCK";
		if (ext == "BIF" || ext == "BINF") return "BINARYFUCK";
		if (ext == "OOK") return "OOK!";
		if (ext == "COW" || ext == "ZZZ") return ext;
		if (ext == "BLUB" || ext == "BLB") return "BLUB";
		if (ext == "VF") return "VERBOSEFUCK";
		if (ext == "RF" || ext == "REVF") return "REVERSEFUCK";
		if (ext == "WF") return "WORDFUCK";
		if (ext == "TFF" || ext == "TOWAFNF") return "THERE_ONCE_WAS_A_FISH_NAMED_FRED";
		if (ext == "TS") return "TROLLSCRIPT";
		if (ext == "POKEBALL" || ext == "POKÉBALL") return "PIKALANG";
		return null;
	}
}
