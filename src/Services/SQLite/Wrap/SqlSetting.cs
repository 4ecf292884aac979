/*
 * Settings row keyed by id: sound-effect and music flags plus a float cameraSettings value.
 */
using SQLite;

namespace Modules.App.Services.SQLite.Wrap
{
	public class SqlSetting
	{
		[PrimaryKey]
		public int id { get; set; }

		public bool sfxSettings { get; set; }

		public bool musicSettings { get; set; }

		public float cameraSettings { get; set; }
	}
}
