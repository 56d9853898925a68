/*
 * Drives the command-line entry point with argument arrays and checks what it prints, the files it
 * writes and what those executables print under mono. BfcTest holds the shared plumbing: each test
 * instance gets its own temp folder, which Dispose deletes, and Run goes through Capture so
 * assertions see only what Main wrote to the console.
 */
using System;
using System.Diagnostics;
using System.IO;
using GaldeTix.Brainfuck.SubLanguages;
using Xunit;

// The tests swap Console.Out and Console.In, so they must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class BfcTest : IDisposable
{
	/// <summary>
	/// A GUID in "N" form gives a unique folder name, so tests never see each other's files.
	/// </summary>
	readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

	protected string Tmp(string name) => Path.Combine(dir, name);

	/// <summary>
	/// Console.Out is put back in the finally block even when the action throws, so one failure
	/// cannot swallow later tests' output.
	/// </summary>
	protected static string Capture(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try { action(); }
		finally { Console.SetOut(old); }
		return writer.ToString().Trim();
	}

	protected static string Run(params string[] args) => Capture(() => Module.Main(args));

	protected static string Mono(string exe, string args = "")
	{
		// The exe path is quoted so paths with spaces stay one argument.
		ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true };
		using (Process p = Process.Start(psi))
		{
			// Standard output is read to the end before WaitForExit, so a full pipe buffer cannot
			// block the child while the test waits.
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output.Trim();
		}
	}

	public void Dispose() => Directory.Delete(dir, true);
}

public class ProgramTests : BfcTest
{
	const string Banner = "GaldeTix Brainfuck Compiler and Interpreter";

	[Fact]
	public void HelpPrintsBannerAndSwitches()
	{
		// An empty argument list, "/?" and "-h" all show the same help.
		foreach (string[] args in new[] { new string[0], new[] { "/?" }, new[] { "-h" } })
		{
			string output = Run(args);
			Assert.StartsWith(Banner, output);
			Assert.Contains("Available switches:", output);
		}
		string noBanner = Run("/NOBANNER", "/?");
		Assert.DoesNotContain(Banner, noBanner);
		Assert.StartsWith("Available switches:", noBanner);
	}

	[Fact]
	public void InterpretPrintsOutputAndReadsStandardInput()
	{
		// "/E" interprets: 8 times 8 is 64, plus one is 65 ('A'), and each later "+." prints the
		// next letter.
		Assert.Equal("ABC", Run("/E", "/N", "++++++++[>++++++++<-]>+.+.+."));
		Console.SetIn(new StringReader("x"));
		Assert.Equal("x", Run("/E", "/N", ",."));
	}

	[Fact]
	public void InterpretHandsOnLanguageAndMemorySize()
	{
		Assert.Equal("2", Run("/E", "/N", "/P", "/L", "ook!", "Ook. Ook. Ook. Ook. Ook! Ook."));
		// "/M 8" gives eight cells; four moves left still fit, while the next test shows a fifth
		// does not.
		Assert.Equal("1", Run("/E", "/N", "/P", "/M", "8", "<<<<+."));
		// The out-of-range error is printed, not thrown out of Main.
		Assert.Contains("IndexOutOfRangeException", Run("/E", "/N", "/P", "/M", "8", "<<<<<+."));
	}

	[Theory]
	[InlineData("Invalid loop end.", "/E|/N|+]")]
	[InlineData("Invalid loop start.", "/E|/N|[+")]
	[InlineData("Invalid argument 'Z'.", "/E|/N|/Z|+")]
	[InlineData("Language 'cow' not available.", "/E|/N|/L|cow|+")]
	[InlineData("Number expected, got 'x'.", "/E|/N|/M|x|+")]
	[InlineData("Memory size must be greater than 0.", "/E|/N|/M|0|+")]
	[InlineData("An output path must be specified.", "/N|+.")]
	[InlineData("Invalid loop opening.", "/N|/OUT|x.exe|+++[")]
	[InlineData("Invalid loop closing.", "/N|/OUT|x.exe|+]")]
	[InlineData("ERROR CS", "/N|/OUT|no/x.exe|+.")]
	[InlineData("Memory size value expected.", "/N|/M")]
	[InlineData("Output file path expected.", "/N|/OUT")]
	[InlineData("Language expected.", "/N|/L")]
	[InlineData("Invalid argument 'Q'.", "/N|/Q|+.")]
	[InlineData("Cannot output brianfuck intermediate code", "/N|/IB|/OUT|x.exe|+.")]
	public void ErrorsArePrinted(string expected, string args)
	{
		// Arguments are split on '|'. Bracket messages differ between the interpreter
		// ("end"/"start") and the compiler ("opening"/"closing").
		Assert.Contains(expected, Run(args.Split('|')));
	}

	[Fact]
	public void CompileWritesAnExeThatMonoRuns()
	{
		Run("/N", "/O", "/OUT", Tmp("abc.exe"), "++++++++[>++++++++<-]>+.+.+.");
		Assert.Equal("ABC", Mono(Tmp("abc.exe")));
		Run("/N", "/A", "/D", "/M", "16", "/OUT", Tmp("args.exe"), ">.");
		// The "i" output shows the program reads its command-line argument "hi" into memory, so
		// ">." prints the second character.
		Assert.Equal("i", Mono(Tmp("args.exe"), "hi"));
	}

	[Fact]
	public void IntermediateWritesCSharpOrTranslatedBrainfuck()
	{
		// With "/I" the C# source is written beside the output, as y.cs for y.exe.
		Run("/N", "/I", "/OUT", Tmp("y.exe"), "+.");
		Assert.Contains("static void Main", File.ReadAllText(Tmp("y.cs")));
		Run("/N", "/IB", "/L", "pikalang", "/OUT", Tmp("p.exe"), "pi pi pikachu");
		Assert.Equal("++.", File.ReadAllText(Tmp("p.bf")));
	}

	[Fact]
	public void DialectsAreRegisteredAndCompile()
	{
		foreach (string name in "REVERSEFUCK ALPHUCK BINARYFUCK ZZZ OOK! BLUB TROLLSCRIPT VERBOSEFUCK WORDFUCK PIKALANG TOWAFNF THERE_ONCE_WAS_A_FISH_NAMED_FRED".Split(' '))
			Assert.True(SubLanguage.SubLanguages.ContainsKey(name), name);
		// Names are registered in upper case, yet "/L towafnf" is accepted in lower case.
		Run("/N", "/P", "/L", "towafnf", "/OUT", Tmp("fred.exe"), "WAS WAS FISH");
		Assert.Equal("2", Mono(Tmp("fred.exe")));
	}

	[Fact]
	public void FileExtensionPicksTheLanguage()
	{
		File.WriteAllText(Tmp("code.ook"), "Ook. Ook. Ook. Ook. Ook! Ook.");
		// Dash switches work in lower case, the ".ook" extension picks the Ook dialect, and the
		// brainfuck file takes the output's name with ".bf".
		Run("-ib", "-op", Tmp("ic.cs"), Tmp("code.ook"));
		Assert.Equal("++.", File.ReadAllText(Tmp("ic.bf")));
		// Without "/OUT" the exe is named after the source file, here code.exe.
		Run("/N", "/P", Tmp("code.ook"));
		Assert.Equal("2", Mono(Tmp("code.exe")));

		File.WriteAllText(Tmp("a.bf"), "+++.");
		Assert.Equal("", Run("/N", "/P", Tmp("a.bf")));
		Assert.Equal("3", Mono(Tmp("a.exe")));
		File.WriteAllText(Tmp("b.txt"), "+.");
		// An unknown extension prints a warning and falls back to plain brainfuck.
		Assert.Equal("Warning, language for extension 'txt' not found, assuming brainfuck.", Run("/N", "/P", Tmp("b.txt")));
		Assert.Equal("1", Mono(Tmp("b.exe")));
	}
}
