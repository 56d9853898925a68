/*
 * Exercises the library directly rather than through the command line. It covers the interpreter's
 * input order and bracket matching, the compiler's in-memory and file outputs and its exceptions,
 * the CodeDom compiler's option strings and error reporting, and each dialect's translation to
 * brainfuck. Every test takes from BfcTest a private folder (Tmp), console capture (Capture) and a
 * way to run written executables (Mono).
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GaldeTix.Brainfuck;
using GaldeTix.Brainfuck.Compiler;
using GaldeTix.Brainfuck.Interpreter;
using GaldeTix.Brainfuck.SubLanguages;
using Xunit;

public class LibraryTests : BfcTest
{
	[Fact]
	public void InterpreterTakesQueuedInputBeforeTheConsole()
	{
		// The two ',' read one character each: 'A' comes from the Input queue and, once that is
		// empty, 'B' from Console.In, so PrintNumbers yields "65" then "66".
		File.WriteAllText(Tmp("in.bf"), ",.,.");
		BrainfuckInterpreter interpreter = new BrainfuckInterpreter { PrintNumbers = true, Input = new Queue<char>("A") };
		Console.SetIn(new StringReader("B"));
		Assert.Equal("6566", Capture(() => interpreter.ExecuteFromFile(Tmp("in.bf"))));
	}

	[Fact]
	public void InterpreterMatchesBracketsAnewOnEachExecute()
	{
		BrainfuckInterpreter interpreter = new BrainfuckInterpreter { PrintNumbers = true };
		interpreter.Execute("+[-]");
		// Cell 1 is zero, so the loop is skipped and "+." prints 1 at cell 2; jump targets carried
		// over from "+[-]" would send the loop elsewhere.
		Assert.Equal("1", Capture(() => interpreter.Execute(">[->+<]>+.")));
	}

	[Fact]
	public void CompilerReturnsAssemblyOrWritesExe()
	{
		Assembly assembly = BrainfuckCompiler.CompileToMemoryFromSource(new CompilerOptions { PrintNumbers = true }, "+++++.");
		// The entry point is static, so the target is null; it is given one empty string array as
		// its args.
		Assert.Equal("5", Capture(() => assembly.EntryPoint.Invoke(null, new object[] { new string[0] })));

		File.WriteAllText(Tmp("c.bf"), "+++.");
		BrainfuckCompiler.CompileToFileFromFile(new CompilerOptions { PrintNumbers = true }, Tmp("c.bf"), Tmp("c.exe"));
		Assert.Equal("3", Mono(Tmp("c.exe")));
		// The "no" folder is never created under the temp folder, so writing the exe fails.
		Assert.Throws<InvalidOperationException>(() => BrainfuckCompiler.CompileToFileFromSource(new CompilerOptions(), "+.", Tmp("no/c.exe")));

		Assert.Throws<InvalidBrainfuckException>(() => BrainfuckCompiler.CompileToMemoryFromSource(new CompilerOptions(), "+["));
		// C# intermediate output is rejected when compiling to memory.
		Assert.Throws<ArgumentException>(() => BrainfuckCompiler.CompileToMemoryFromSource(new CompilerOptions { CSharpIntermediate = true }, "+."));
	}

	[Fact]
	public void CodeDomCompilerUsesItsCompilerOptions()
	{
		ICodeCompiler compiler = new BrainfuckCodeProvider().CreateCompiler();
		// "/p" turns on number printing, so 49 '+' prints "49" rather than the character with that
		// code.
		CompilerResults res = compiler.CompileAssemblyFromSource(new CompilerParameters { CompilerOptions = "/p", OutputAssembly = Tmp("cd.exe") }, new string('+', 49) + ".");
		Assert.False(res.Errors.HasErrors);
		Assert.Equal("49", Mono(Tmp("cd.exe")));

		File.WriteAllText(Tmp("f.bf"), "++.");
		// An OutputAssembly without an extension gets ".exe" added, hence the run of f.exe below.
		compiler.CompileAssemblyFromFile(new CompilerParameters { CompilerOptions = "/p", OutputAssembly = Tmp("f") }, Tmp("f.bf"));
		Assert.Equal("2", Mono(Tmp("f.exe")));
		Assert.NotNull(compiler.CompileAssemblyFromSource(new CompilerParameters { GenerateInMemory = true }, "+.").CompiledAssembly);
	}

	[Fact]
	public void CodeDomCompilerReturnsFailuresAsOneError()
	{
		ICodeCompiler compiler = new BrainfuckCodeProvider().CreateCompiler();
		CompilerResults brackets = compiler.CompileAssemblyFromSource(new CompilerParameters { OutputAssembly = Tmp("e") }, "+[");
		// An unbalanced bracket is reported as a single error numbered BF0001.
		Assert.Equal("BF0001", Assert.Single(brackets.Errors.Cast<CompilerError>()).ErrorNumber);
		CompilerResults language = compiler.CompileAssemblyFromSource(new CompilerParameters { CompilerOptions = "/L cow", OutputAssembly = Tmp("e") }, "+.");
		// Other failures, such as an unknown language, still give one error but with the generic
		// number BF????.
		Assert.Equal("BF????", Assert.Single(language.Errors.Cast<CompilerError>()).ErrorNumber);
	}

	[Theory]
	[InlineData("PIKALANG", "pi pi pikachu pika ka chu pikapi", "++.[-],")]
	[InlineData("ZZZ", "z z zzz z+z -z z-z -zzz zz -zz", "++.[-],><")]
	[InlineData("ALPHUCK", "a c e i j o p s", "><+-.,[]")]
	[InlineData("TROLLSCRIPT", "Tro olo loo ll.\n", "+.")]
	[InlineData("WORDFUCK", "ab abc abcd", ".-+")]
	public void SubLanguagesTranslateToBrainfuck(string name, string source, string expected)
	{
		// Each row pairs dialect source with the brainfuck it must produce; for ZZZ, "z z" gives
		// "++".
		Assert.Equal(expected, SubLanguage.SubLanguages[name].CompileToBrainfuck(new CompilerOptions(), source));
	}

	[Fact]
	public void TrollScriptNeedsItsStartAndEndMarkers()
	{
		// A program without the leading "Tro" is rejected.
		Assert.Throws<FormatException>(() => SubLanguage.SubLanguages["TROLLSCRIPT"].CompileToBrainfuck(new CompilerOptions(), "olo loo ll."));
		// A program without the closing "ll." is rejected as well.
		Assert.Throws<FormatException>(() => SubLanguage.SubLanguages["TROLLSCRIPT"].CompileToBrainfuck(new CompilerOptions(), "Tro ololl"));
	}
}
