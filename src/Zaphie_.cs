/// <summary>
/// A unit shown as "zaphie_" whose count starts at two.
/// </summary>
public class Zaphie_ : Unit {
	public int count;
	public Zaphie_(Space space) : base(space) {
		spriteName = "zaphie_";
		count = 2;
	}
}
