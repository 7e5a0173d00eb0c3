namespace Completed
{
	/// <summary>
	/// A skill of the store. index is the effect ShootManager and CanonManager switch on;
	/// currentCooldown 0 means ready.
	/// </summary>
	public class Skill
	{
		public int index;
		public string text;
		public int baseCooldown;
		public int currentCooldown;
		public int price;

		public Skill(int index, string text, int baseCooldown, int price)
		{
			this.index = index;
			this.text = text;
			this.baseCooldown = baseCooldown;
			this.price = price;
		}
	}
}
