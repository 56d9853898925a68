/*
 * Maps eight punctuated "OOK" word pairs onto the commands, ignoring case.
 */
namespace GaldeTix.Brainfuck.SubLanguages
{
	public class Ook : TrivialBrainfuckSubstitution
	{
		public Ook()
			: base("OOK. OOK?", "OOK? OOK.", "OOK. OOK.", "OOK! OOK!", "OOK! OOK.", "OOK. OOK!", "OOK! OOK?", "OOK? OOK!")
		{
			this.IsCaseInsensitive = true;
		}
	}
}
