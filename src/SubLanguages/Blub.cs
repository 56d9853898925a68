/*
 * Maps eight two-word "BLUB" pairs, told apart by their punctuation, onto the commands, ignoring
 * case.
 */
namespace GaldeTix.Brainfuck.SubLanguages
{
	public class Blub : TrivialBrainfuckSubstitution
	{
		public Blub()
			: base("BLUB. BLUB?", "BLUB? BLUB.", "BLUB. BLUB.", "BLUB! BLUB!", "BLUB! BLUB.", "BLUB. BLUB!", "BLUB! BLUB?", "BLUB? BLUB!")
		{
			this.IsCaseInsensitive = true;
		}
	}
}
