namespace GaldeTix.Brainfuck.SubLanguages
{
	public class ZZZ : TrivialBrainfuckSubstitution
	{
		/// <summary>
		/// The longest token that matches is taken, so "zzz" is read before "zz".
		/// </summary>
		public ZZZ()
			: base("zz", "-zz", "z", "-z", "zzz", "-zzz", "z+z", "z-z")
		{
			this.IsCaseInsensitive = true;
		}
	}
}
