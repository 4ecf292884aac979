/*
 * Stores a level's Target keyed by level id, copying the one-, two- and three-star points into
 * fields and the whole target into JSON that GetTarget parses back.
 */
using m3core.v3.impl;
using Newtonsoft.Json;
using SQLite;

namespace Modules.App.Services.SQLite.Wrap
{
	public class SqlTarget
	{
		[PrimaryKey]
		public int levelID { get; set; }

		public byte[] data { get; set; }

		public int scoreForOneStar;

		public int scoreForTwoStar;

		public int scoreForThreeStar;

		public string config { get; set; }

		public SqlTarget()
		{
		}

		/// <summary>
		/// Needs target.stars to hold at least three entries; indexes 0 to 2 map to one to three
		/// stars.
		/// </summary>
		public SqlTarget(int levelId, Target target)
		{
			this.levelID = levelId;
			this.scoreForOneStar = target.stars[0].numberPoints;
			this.scoreForTwoStar = target.stars[1].numberPoints;
			this.scoreForThreeStar = target.stars[2].numberPoints;
			this.config = JsonConvert.SerializeObject(target);
		}

		public Target GetTarget()
		{
			return JsonConvert.DeserializeObject<Target>(this.config);
		}
	}
}
