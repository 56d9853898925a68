/*
 * Turns command-line words into a CommandLineOptions value. Each word is stripped of leading
 * dashes or slashes and matched case-insensitively against switch aliases, and the matching flags
 * and values are written into the struct and its COptions. The last word, unless it was used up as
 * a switch or a switch value, is then resolved into either inline Code or a full Path to an
 * existing file. When a Path results and no LANGUAGE was given, the sub-language is taken from the
 * file extension. An EXECUTE switch in first position hands the whole argument array to
 * Module.Execute and returns at once.
 */
using System;

using GaldeTix.Brainfuck.Compiler;
using GaldeTix.Brainfuck.Interpreter;

namespace GaldeTix.Brainfuck.Internal
{
    internal struct CommandLineOptions
    {
        public ExecutionType    ExecType;

        public CompilerOptions  COptions;

        /// <summary>
        /// After Parse, at most one of Code and Path is set: Path holds the full path of a file
        /// that existed when checked, and Code holds anything else taken from the last argument;
        /// Out stays null unless OUTPUT gave a value.
        /// </summary>
        public string           Code,
                                Path,
                                Out;

        public bool             NoBanner,
                                Help;

        public static CommandLineOptions Parse(string[] args)
        {
            CommandLineOptions clo = new CommandLineOptions();
            // ExecType starts as Compile, and Parse itself never assigns it again.
            clo.ExecType = ExecutionType.Compile;

            // With no arguments the parse runs as if "?" was given, so Help is set and, because
            // that switch is the last word, no code is looked for.
            if (args.Length == 0) args = new string[] { "?" };

            // Each switch overwrites this, so after the loop it is true only when the last word
            // was a switch or a switch's value.
            bool doesntHaveCode = false;

            for (int i = 0; i < args.Length; i++)
            {
                // "--Out", "/out" and "OUT" all become "OUT"; the value words read with i++ below
                // keep their original text and case.
                string arg = args[i].TrimStart('-', '/').ToUpperInvariant();

                switch (arg)
                {
                    case "E":
                    case "EXEC":
                    case "EXECUTE":
                        // Only in first position does EXECUTE take over the whole parse; anywhere
                        // else it is rejected unless it is the last word, where it falls through
                        // to the code-or-path step like any other last word.
                        if (i == 0)
                        {
                            Module.Execute(args, ref clo);

                            return clo;
                        }
                        else if (i < (args.Length - 1))
                            throw new FormatException("Invalid argument '" + arg + "'.");

                        break;
                    case "O":
                    case "OPTIMIZE":
                        clo.COptions.Optimize = true;
                        
                        // For example, for a lone "/o" this is true and no code is taken, while
                        // for "/o code.bf" it is false and code.bf is resolved after the loop.
                        doesntHaveCode = i == args.Length - 1;

                        break;
                    case "P":
                    case "PN":
                    case "PNUM":
                    case "PRINTNUM":
                    case "PRINTNUMS":
                    case "PRINTNUMBERS":
                        clo.COptions.PrintNumbers = true;

                        doesntHaveCode = i == args.Length - 1;

                        break;
                    case "D":
                    case "DEBUG":
                        clo.COptions.Debug = true;

                        doesntHaveCode = i == args.Length - 1;

                        break;
                    case "A":
                    case "U":
                    case "UA":
                    case "UCA":
                    case "UCLIA":
                    case "ARGS":
                    case "UARGS":
                    case "USEARGS":
                    case "USEARGUMENTS":
                    case "USECLIARGS":
                        clo.COptions.UseCLIArgs = true;

                        doesntHaveCode = i == args.Length - 1;

                        break;
                    case "M":
                    case "MS":
                    case "MEMS":
                    case "MSZ":
                    case "MSIZE":
                    case "MEMSIZE":
                    case "MEMORYSIZE":
                        if (args.Length > (i + 1))
                        {
                            // The index moves past the value so the value is not matched again as
                            // a switch, and the check below then sees whether that value was the
                            // last word.
                            i++;

                            // The number is parsed with the invariant culture; "-m 0" or "-m -5"
                            // fails the range check and "-m 1k" fails parsing, both ending in a
                            // FormatException.
                            if (!int.TryParse(args[i], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out clo.COptions.MemorySize))
                                throw new FormatException("Number expected, got '" + args[i] + "'.");
                            else if (clo.COptions.MemorySize <= 0)
                                throw new FormatException("Memory size must be greater than 0.");
                        }
                        else
                            throw new FormatException("Memory size value expected.");

                        doesntHaveCode = i == args.Length - 1;

                        break;
                    case "I":
                    case "IC":
                    case "IL":
                    case "INTERMEDATE":
                    case "INTERMEDIATE":
                        clo.COptions.CSharpIntermediate = true;

                        doesntHaveCode = i == args.Length - 1;

                        break;
                    case "N":
                    case "NB":
                    case "NOB":
                    case "NOBANNER":
                        clo.NoBanner = true;

                        doesntHaveCode = i == args.Length - 1;

                        break;
                    case "OU":
                    case "OP":
                    case "OUT":
                    case "OUTP":
                    case "OUTPUT":
                        if (args.Length > (i + 1))
                        {
                            i++;

                            clo.Out = args[i];
                        }
                        else
                            throw new FormatException("Output file path expected.");

                        doesntHaveCode = i == args.Length - 1;

                        break;
                    case "L":
                    case "LANG":
                    case "LANGUAGE":
                        if (args.Length > (i + 1))
                        {
                            i++;

                            clo.COptions.SubLanguage = args[i];
                        }
                        else
                            throw new FormatException("Language expected.");

                        doesntHaveCode = i == args.Length - 1;

                        break;
                    case "IB":
                    case "IBF":
                    case "IBL":
                    case "IBFL":
                    case "INTERMEDIATEBRAINFUCK":
                        clo.COptions.BrainfuckIntermediate = true;

                        doesntHaveCode = i == args.Length - 1;

                        break;
                    case "?":
                    case "H":
                    case "HELP":
                        clo.Help = true;

                        doesntHaveCode = i == args.Length - 1;

                        break;
                    // Unknown words are errors except in last position, where the word is taken as
                    // code or a path; for "/x code.bf" this throws on "X".
                    default:
                        if (i < (args.Length - 1))
                            throw new FormatException("Invalid argument '" + arg + "'.");

                        break;
                }
            }

            if (!doesntHaveCode)
            {
                string cp = args[args.Length - 1];

                // Text that Module.IsExecutableCode accepts is kept as code without any
                // file-system check.
                if (Module.IsExecutableCode(cp))
                    clo.Code = cp;
                else
                {
                    try
                    {
                        // If the text can't form a path, GetFullPath throws and the text is kept
                        // as code instead.
                        clo.Path = System.IO.Path.GetFullPath(cp);
                    }
                    catch (Exception)
                    {
                        clo.Code = cp;
                    }
                }

                // A well-formed path to a file that doesn't exist is turned back into code; Code
                // then holds the expanded full path, not the word as typed.
                if (clo.Path != null && !System.IO.File.Exists(clo.Path))
                {
                    clo.Code = clo.Path;

                    clo.Path = null;
                }
            }

            // Without a LANGUAGE switch, the language of a source file follows its extension.
            if (clo.COptions.SubLanguage == null && clo.Path != null)
            {
                // Reached only for an existing file with no LANGUAGE switch; the extension, dot
                // included, is mapped by Module.GetLanguage.
                string lang = Module.GetLanguage(System.IO.Path.GetExtension(clo.Path));

                // A mapped name that isn't a key of SubLanguage.SubLanguages is replaced by null,
                // so the file is treated as plain brainfuck.
                clo.COptions.SubLanguage = lang != null && !SubLanguages.SubLanguage.SubLanguages.ContainsKey(lang) ? null : lang;

                // The warning is skipped only for a "bf" extension in any letter case; a file with
                // no extension still gets it, with an empty name in the quotes.
                if (clo.COptions.SubLanguage == null)
                    if (System.IO.Path.GetExtension(clo.Path).TrimStart('.').ToUpperInvariant() != "BF")
                        Console.WriteLine("Warning, language for extension '" + System.IO.Path.GetExtension(clo.Path).TrimStart('.') + "' not found, assuming brainfuck.");
            }

            return clo;
        }

        /// <summary>
        /// Writes a fixed text only; the aliases listed here are kept apart from the switch cases
        /// in Parse, so a new alias has to be added in both places.
        /// </summary>
        public static void PrintHelp()
        {
            Console.WriteLine("Available switches:");
            Console.WriteLine();

            Console.WriteLine("EXECUTE\t\t\tExecute the given code instead of compiling it.");
            Console.WriteLine("\t\t\tOnly some switches (PRINTNUMBERS, MEMORYSIZE, NOBANNER and LANGUAGE) can be used with this one. (E, EXEC)");

            Console.WriteLine("OPTIMIZE\t\tOptimize the output assembly. (O)");
            Console.WriteLine("PRINTNUMBERS\t\tPrint the value of the memory as numbers instead of characters. (P, PN, PNUM, PRINTNUM, PRINTNUMS)");
            Console.WriteLine("DEBUG\t\t\tEmit debugging symbols. (D)");
            Console.WriteLine("USECLIARGS\t\tUse the Command Line Interface arguments as default values of the memory. (A, U, UA, UCA, UCLIA, ARGS, UARGS, USEARGS, USEARGUMENTS)");
            Console.WriteLine("MEMORYSIZE\t\tDefine the size of the memory. Default is 1024. (M, MS, MEMS, MSZ, MSIZE, MEMSIZE)");
            Console.WriteLine("INTERMEDIATE\t\tEmit intermediate C# code instead of compiling to an executable. (I, IC, IL)");
            Console.WriteLine("NOBANNER\t\tDo not display the banner. (N, NB, NOB)");
            Console.WriteLine("OUTPUT\t\t\tSet the output file path (can be relative or absolute). (OU, OP, OUT, OUTP)");
            Console.WriteLine("LANGUAGE\t\tSpecify the language of the source code. Default depends on the source code file extension.");
            Console.WriteLine("\t\t\tIf there is none, the extension is not recognised or / E is used, it defaults to brainfuck. (L, LANG)");
            Console.WriteLine("INTERMEDIATEBRAINFUCK\tEmit intermediate brainfuck code instead of compiling to an executable (Only valid when the language is not brainfuck). (IB, IBF, IBL, IBFL)");
            Console.WriteLine("HELP\t\t\tDisplay this help information. (?, H)");
            Console.WriteLine();

            Console.WriteLine("Examples:");
            Console.WriteLine("BFC /EXECUTE +++[.-].");
            Console.WriteLine("BFC /o /out executable.exe /nobanner code.bf");
            Console.WriteLine("bfc -ib -op ic.cs code.ook");
        }
    }
}
