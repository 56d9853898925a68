using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;

using GaldeTix.Brainfuck.Compiler;

namespace GaldeTix.Brainfuck.Compiler
{
    /// <summary>
    /// Provides a wrapper so one could use brainfuck as its own .NET language!
    /// </summary>
    public class BrainfuckCodeProvider : CodeDomProvider
    {
        /// <summary>
        /// This extension is reported to CodeDom hosts; it is not used to choose a dialect.
        /// </summary>
        static readonly string ext = ".bf";

        /// <summary>
        /// Creates a new instance of a <see cref="T:BrainfuckCodeProvider"/> class.
        /// </summary>
        public BrainfuckCodeProvider()
        {
        }

        /// <summary>
        /// Gets the file extension.
        /// </summary>
        public override string FileExtension => ext;

        /// <summary>
        /// Creates a new instance of the <see cref="T:BrainfuckCodeCompiler"/>.
        /// </summary>
        /// <returns>a new instance of the <see cref="T:BrainfuckCodeCompiler"/> struct.</returns>
        public override ICodeCompiler CreateCompiler() => new BrainfuckCodeCompiler();
        /// <summary>
        /// This method is not implemented. It will throw a <see cref="NotImplementedException"/>.
        /// </summary>
        /// <param name="textWriter"></param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException">This method is not implemented!</exception>
        [Obsolete("This method is not implemented. It will throw a NotImplementedException.")]
        public override ICodeGenerator CreateGenerator(TextWriter textWriter)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// This method is not implemented. It will throw a <see cref="NotImplementedException"/>.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException">This method is not implemented!</exception>
        [Obsolete("This method is not implemented. It will throw a NotImplementedException.")]
        public override ICodeGenerator CreateGenerator(string fileName)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// This method is not implemented. It will throw a <see cref="NotImplementedException"/>.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="NotImplementedException">This method is not implemented!</exception>
        [Obsolete("This method is not implemented. It will throw a NotImplementedException.")]
        public override ICodeGenerator CreateGenerator()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// This method is not implemented. It will throw a <see cref="NotImplementedException"/>.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="NotImplementedException">This method is not implemented!</exception>
        [Obsolete("This method is not implemented. It will throw a NotImplementedException.")]
        public override ICodeParser CreateParser()
        {
            throw new NotImplementedException();
        }
    }
}
