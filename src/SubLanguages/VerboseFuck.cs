/*
 * Uses long statement tokens, start and end markers, and the comment delimiters "~!comment!~" and
 * "~!uncomment!~". Before translating, it normalizes line endings and requires a comment start at
 * least every 1000 characters; the base class then does the token matching.
 */
using System;
using GaldeTix.Brainfuck.Compiler;

namespace GaldeTix.Brainfuck.SubLanguages
{
	public class VerboseFuck : TrivialBrainfuckSubstitution
	{
		public VerboseFuck()
			: base("math.equation(pointer = pointer + void(1));", // increment pointer
			       "math.equation(pointer = pointer - void(1));", // decrement pointer
			       "math.equation(deref(pointer) = (deref(pointer) + byte(1)):binaryand:byte(255));", // increment value at pointer
			       "math.equation(deref(pointer) = (deref(pointer) - byte(1)):binaryand:byte(255));", // decrement value at pointer
			       "program.console.standardoutput.stream.writeunbufferedchars(array.create(1, conversion.changedatatype(deref(pointer), types.character, conversion.method.binary)), 0, 1);",
			       "math.equation(deref(pointer) = programcode(conversion.changedatatype(program.console.standardoutput.stream.readunbufferedchars(1).getvalue(0), types.byte)));",
			       "define(defines.label, defines.label.createnew());\nconditional(block.if, boolean.inequality(deref(pointer), byte(0))) {",
			       "};\nconditional(block.if, boolean.inequality(deref(pointer), byte(0))) { program.flow.labeledjump(defines.label.last()); };\nundefine(defines.label, defines.label.last());",
			       "program.initialize();\nmath.equation(program.errors.handler.activated = boolean(false));\nprogram.console.standardinput.openstream();\nprogram.console.standardoutput.openstream();\ndefine(defines.variable, variable(pointer));\nimplanttype(pointer, types.pointer(to:types.byte));\nmath.equation(pointer = void(0));\nprogram.memory.allocate(pointer, void(math.infinity), program.memory.memorytype.bidirectional);",
			       "program.memory.deallocate(pointer, void(math.infinity), program.memory.memorytype.bidirectional);\nundefine(defines.variable, variable(pointer));\nprogram.console.standardoutput.closestream();\nprogram.console.standardinput.closestream();\nprogram.terminate();",
			       "~!comment!~", "~!uncomment!~")
			// these are even worse than the standard Brainfuck means, and that in a
			// language that considers itself verbose...
			{ }

		public override string CompileToBrainfuck(CompilerOptions options, string source)
		{
			// Several tokens contain '\n', so "\r\n" and lone '\r' line endings are turned into
			// '\n' to let those tokens match.
			source = source.Replace("\r\n", "\n").Replace('\r', '\n');
			int count = 0;
			for (int i = 0; i < source.Length; i++)
			{
				// A run of 1000 characters without a comment start throws; each
				// "~!comment!~" resets the count.
				if (count == 1000) throw new Exception("Comment expected at position " + i + ".");
				if (this.TokenIsAt(source, i, this.CmtStart)) count = -1;
				
				count++;
			}

			// The base class handles the start and end markers and the comments and drops all
			// other text.
			return base.CompileToBrainfuck(options, source);
		}
	}
}
