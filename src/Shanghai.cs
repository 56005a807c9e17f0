	/// <summary>
	/// An Ally drawn with the "shanghai" sprite, starting at 2 of 2 health.
	/// </summary>
	public class Shanghai : Ally {
        public Shanghai(Space space) : base(space) {
            spriteName = "shanghai";
            maxHealth = 2;
            health = 2;
        }
}
