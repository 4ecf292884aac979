/*
 * Stores a SeedConfig as a row keyed by the config's id, with its typeSID as an int and the full
 * config as JSON that deserialize parses back.
 */
using m3core.v3.impl;
using Newtonsoft.Json;
using SQLite;

namespace Modules.App.Services.SQLite.Wrap
{
	public class SqSeed
	{
		[PrimaryKey]
		public int id { get; set; }

		public int type;

		public int levelId;

		public string config;

		public byte[] data { get; set; }

		public SqSeed()
		{
		}

		/// <summary>
		/// Leaves levelId at 0; the two-argument form records the level.
		/// </summary>
		public SqSeed(SeedConfig config)
		{
			this.id = config.id;
			this.type = (int)config.typeSID;
			this.config = JsonConvert.SerializeObject(config);
		}

		public SqSeed(int levelId, SeedConfig config)
		{
			this.id = config.id;
			this.levelId = levelId;
			this.type = (int)config.typeSID;
			this.config = JsonConvert.SerializeObject(config);
		}

		public SeedConfig deserialize()
		{
			return JsonConvert.DeserializeObject<SeedConfig>(this.config);
		}
	}
}
