/*
 * Describes a level objective: a title, a goal kind, an optional amount (default 100) or color,
 * Complete and Shown flags, and a Delay of 5. Each constructor sets the title and goal plus at
 * most one of the options.
 */
namespace Rogue_AI {
	public class Objective {
		public enum Goal_Type {
			Text,
			Mineral,
			Time,
			Countdown,
			DarkTurret,
			Gas,
			Survival
		}

		public string Title = "", Details = "";
		public Goal_Type Goal;

		public bool Complete, Shown;

		public int Amount = 100;

		public int Delay = 5;

		public string Color = "";

		public Objective( string InTitle, Goal_Type InGoal ) {
			Title = InTitle;
			Goal = InGoal;
		}
		public Objective( string InTitle, Goal_Type InGoal, int InAmount ) {
			Title = InTitle;
			Goal = InGoal;
			Amount = InAmount;
		}
		public Objective( string InTitle, Goal_Type InGoal, string InColor ) {
			Title = InTitle;
			Goal = InGoal;
			Color = InColor;
		}
	}
}
