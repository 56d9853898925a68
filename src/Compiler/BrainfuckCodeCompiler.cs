using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;

using GaldeTix.Brainfuck.Internal;

namespace GaldeTix.Brainfuck.Compiler
{
    /// <summary>
    /// Provides programmatically access to the brainfuck compiler.
    /// </summary>
    public struct BrainfuckCodeCompiler : ICodeCompiler
    {
        /// <summary>
        /// This method throws a <see cref="NotImplementedException"/>.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="compilationUnit">The compilation unit.</param>
        /// <returns>nothing, throws an exception</returns>
        /// <exception cref="System.NotImplementedException">This method is not implemented!</exception>
        [Obsolete("This method throws a NotImplementedException.")]
        public CompilerResults CompileAssemblyFromDom(CompilerParameters options, CodeCompileUnit compilationUnit)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// This method throws a <see cref="NotImplementedException"/>.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="compilationUnits">The compilation units.</param>
        /// <returns>nothing, throws an exception</returns>
        /// <exception cref="System.NotImplementedException">This method is not implemented!</exception>
        [Obsolete("This method throws a NotImplementedException.")]
        public CompilerResults CompileAssemblyFromDomBatch(CompilerParameters options, CodeCompileUnit[] compilationUnits)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Compiles the specified brainfuck source code to an assembly from the specified file.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>the compilation result</returns>
        public CompilerResults CompileAssemblyFromFile(CompilerParameters options, string fileName)
        {
            try
            {
                // Switches are split on single spaces, so quoted values that contain spaces aren't
                // kept together. The parsed switches are used, with Debug from
                // IncludeDebugInformation.
                CommandLineOptions clo = CommandLineOptions.Parse((options.CompilerOptions ?? String.Empty)
                    .Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                CompilerOptions cOptions = clo.COptions;

                cOptions.Debug = options.IncludeDebugInformation;

                // OutputAssembly gets the ".exe" extension; when it is unset, the exe is written
                // next to the file.
                return BrainfuckCompiler.CompileInternal(cOptions, File.ReadAllText(fileName), fileName, Path.ChangeExtension(options.OutputAssembly, ".exe"));
            }
            catch (Exception ex)
            {
                // Failures are returned as one CompilerError at line 0, column 0, instead of being
                // thrown, which is the pattern CodeDom callers expect.
                CompilerResults results = new CompilerResults(new TempFileCollection());
                
                // An exact type match is used, so exceptions derived from
                // InvalidBrainfuckException get the generic id.
                bool isBracketError = ex.GetType() == typeof(InvalidBrainfuckException);
                
                // Bracket errors get the fixed id BF0001 and a fixed message; every other failure
                // keeps its own message under BF????.
                string what = isBracketError ? "Invalid bracket placement." : ex.Message, id = isBracketError ? "BF0001" : "BF????";

                results.Errors.Add(new CompilerError(fileName, 0, 0, id, what));

                return results;
            }
        }
        /// <summary>
        /// This method throws a <see cref="NotImplementedException"/>.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="fileNames">The file names.</param>
        /// <returns>nothing, throws an exception</returns>
        /// <exception cref="System.NotImplementedException">This method is not implemented!</exception>
        [Obsolete("This method throws a NotImplementedException.")]
        public CompilerResults CompileAssemblyFromFileBatch(CompilerParameters options, string[] fileNames)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Compiles the specified brainfuck source code to an assembly from the specified source.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="source">The source code.</param>
        /// <returns>the compilation result</returns>
        public CompilerResults CompileAssemblyFromSource(CompilerParameters options, string source)
        {
            try
            {
                CommandLineOptions clo = CommandLineOptions.Parse((options.CompilerOptions ?? String.Empty)
                    .Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                CompilerOptions cOptions = clo.COptions;

                cOptions.Debug = options.IncludeDebugInformation;

                // There is no file for in-memory source, so null is passed as the file name; without
                // an OutputAssembly, GenerateInMemory compiles into memory.
                return BrainfuckCompiler.CompileInternal(cOptions, source, null, Path.ChangeExtension(options.OutputAssembly, ".exe"), options.GenerateInMemory);
            }
            catch (Exception ex)
            {
                CompilerResults results = new CompilerResults(new TempFileCollection());

                bool isBracketError = ex.GetType() == typeof(InvalidBrainfuckException);

                string what = isBracketError ? "Invalid bracket placement." : ex.Message, id = isBracketError ? "BF0001" : "BF????";

                // "<dynamic>" stands in for a file name, because the source did not come from a
                // file.
                results.Errors.Add(new CompilerError("<dynamic>", 0, 0, id, what));

                return results;
            }
        }
        /// <summary>
        /// This method throws a <see cref="NotImplementedException"/>.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="sources">The source codes.</param>
        /// <returns>nothing, throws an exception</returns>
        /// <exception cref="System.NotImplementedException">This method is not implemented!</exception>
        [Obsolete("This method throws a NotImplementedException.")]
        public CompilerResults CompileAssemblyFromSourceBatch(CompilerParameters options, string[] sources)
        {
            throw new NotImplementedException();
        }
    }
}
