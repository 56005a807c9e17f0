public class SunFragment : Unit {

	// If you read ghost first, this should be self-explanatory.
	public SunFragment(Space space) : base(space) {
		spriteName = "sun_fragment";
	}
}
