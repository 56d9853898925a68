using System;
using System.Collections.Generic;
using System.Linq;

using GaldeTix.Brainfuck.Compiler;

namespace GaldeTix.Brainfuck.Interpreter
{
    /// <summary>
    /// Represents a Brainfuck interpreter (virtual machine, thingy).
    /// </summary>
    public class BrainfuckInterpreter
    {
        /// <summary>
        /// Cells are unbounded ints; '+' and '-' never wrap at 255, and '&lt;' or '&gt;' past
        /// either end throws IndexOutOfRangeException.
        /// </summary>
        int[] memory;
        int ptr;
        Stack<int> loopStack;
        Dictionary<int, int> loopBrackets;

        bool printNumbers = false;
        string subLanguage = null;
        Queue<char> input = null;

        /// <summary>
        /// Gets or sets a value that tells whether or not the interpreter should write its output as numbers instead of characters.
        /// </summary>
        public bool PrintNumbers
        {
            get
            {
                return printNumbers;
            }
            set
            {
                printNumbers = value;
            }
        }
        /// <summary>
        /// Gets or sets the language in which the code is. Defaults to <c>null</c>, which mean "no language, only brainfuck".
        /// </summary>
        public string SubLanguage
        {
            get
            {
                return subLanguage;
            }
            set
            {
                subLanguage = value;
            }
        }
        /// <summary>
        /// Gets or sets the input queue of the interpreter.
        /// </summary>
        public Queue<char> Input
        {
            get
            {
                return input;
            }
            set
            {
                input = value;
            }
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="BrainfuckInterpreter"/> class with the given memory array.
        /// </summary>
        /// <param name="memory">The memory.</param>
        public BrainfuckInterpreter(int[] memory)
        {
            this.memory    = memory;
            // The pointer starts in the middle so a program can move left as well as right; with
            // 512 cells it starts at 256.
            ptr            = memory.Length / 2;
            loopStack      = new Stack<int>();
            loopBrackets   = new Dictionary<int, int>();
        }
        /// <summary>
        /// Initialises a new instance of the <see cref="BrainfuckInterpreter"/> class with a memory array of the given size.
        /// </summary>
        /// <param name="memSize">Size of the memory.</param>
        public BrainfuckInterpreter(int memSize)
            : this(new int[memSize])
        {
        }
        /// <summary>
        /// Initialises a new instance of the <see cref="BrainfuckInterpreter"/> class with a new memory array with a size of 512 cells.
        /// </summary>
        public BrainfuckInterpreter()
            : this(512)
        {
        }

        /// <summary>
        /// Executes the given source code.
        /// </summary>
        /// <param name="source">The source code</param>
        /// <exception cref="InvalidBrainfuckException">Invalid loop start. / Invalid loop end.</exception>
        public void Execute(string source)
        {
            // Trimming runs before translation, so the dialect translator receives the trimmed
            // text.
            source = source.Trim();
            loopBrackets.Clear();

            if (subLanguage != null)
            {
                // Lookup keys are upper-case; the error message still shows the name as it was
                // set.
                string lang = subLanguage.ToUpperInvariant();

                if (!SubLanguages.SubLanguage.SubLanguages.ContainsKey(lang))
                    throw new NotSupportedException("Language '" + SubLanguage + "' not available.");

                // Only the print-numbers flag, the memory size and the language are carried into
                // the translation; the other switches stay false.
                CompilerOptions cOptions = new CompilerOptions(false, printNumbers, false, false, memory.Length, false, SubLanguage, false);

                source = SubLanguages.SubLanguage.SubLanguages[lang].CompileToBrainfuck(cOptions, source);
            }

            // Nesting depth for the forward bracket scan; it is reset after each '[' so a later
            // scan starts at zero.
            int depth = 0;

            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];

                switch (c)
                {
                    case '+':
                        memory[ptr]++;
                        break;
                    case ',':
                        {
                            int value;

                            // Queued characters are used first; once the queue is empty, or when
                            // none was set, input falls back to the console.
                            if (input == null)
                                value = Console.Read();
                            else
                                if (input.Count > 0)
                                    value = input.Dequeue();
                                else
                                    value = Console.Read();

                            // At end of console input Console.Read returns -1, and that value is
                            // stored in the cell as is.
                            memory[ptr] = value;
                            break;
                        }
                    case '-':
                        memory[ptr]--;
                        break;
                    case '.':
                        // In number mode values are written with no separator, so 1 and 2 print as
                        // "12".
                        if (printNumbers) Console.Write(memory[ptr]);
                        else              Console.Write((char)memory[ptr]);
                        break;
                    case '[':
                        {
                            int close;

                            // Matching ']' positions are cached per '[' index, so each bracket is
                            // scanned only once per Execute call.
                            if (loopBrackets.ContainsKey(i))
                                close = loopBrackets[i];
                            else
                            {
                                close = -1;

                                for (int j = i + 1; j < source.Length; j++)
                                {
                                    if (source[j] == '[') depth++;
                                    else if (source[j] == ']')
                                        if (depth == 0)
                                        {
                                            close = j;
                                            break;
                                        }
                                        else depth--;
                                }

                                // An unmatched '[' is only found when execution reaches it, so the
                                // characters before it have already run.
                                if (close == -1) throw new InvalidBrainfuckException("Invalid loop start.");

                                loopBrackets.Add(i, close);
                            }

                            // A zero cell jumps to the matching ']'; the loop's i++ then resumes
                            // just past it.
                            if (memory[ptr] == 0)
                                i = close;
                            else
                                loopStack.Push(i);

                            depth = 0;
                            break;
                        }
                    case ']':
                        if (loopStack.Count == 0) throw new InvalidBrainfuckException("Invalid loop end.");

                        // Jumping to one before the pushed '[' makes the loop's i++ land on '['
                        // again, so the condition is checked anew each pass.
                        i = (loopStack.Pop() - 1);
                        break;
                    case '<':
                        ptr--;
                        break;
                    case '>':
                        ptr++;
                        break;
                }
            }
        }

        /// <summary>
        /// Executes the source code from the given path.
        /// </summary>
        /// <param name="path">The path.</param>
        public void ExecuteFromFile(string path)
        {
            Execute(System.IO.File.ReadAllText(path));
        }
    }
}
