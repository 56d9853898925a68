namespace GaldeTix.Brainfuck.SubLanguages
{
	public class Pikalang : TrivialBrainfuckSubstitution
	{
		/// <summary>
		/// "PI" comes before "PIKA" and "PIKACHU" in matching order, so the longer tokens can only
		/// match where "PI" does not.
		/// </summary>
		public Pikalang()
			: base("PIPI"   , "PICHU" ,
			       "PI"     , "KA"   ,
			       "PIKACHU", "PIKAPI",
			       "PIKA"   , "CHU"  ,
			       null, null, null, null)
		{
			this.IsCaseInsensitive = true;
		}
	}
}
