/*
 * Holds an adapter's fixed name and a settable radio-on flag that each new instance starts as
 * true.
 */
namespace RalnoVan.WiFi.Core.Models
{
	public abstract class BaseAdapterInfo
	{
		private readonly string name;

		private bool radioOnFlag;

		public string ItsName
		{
			get
			{
				return this.name;
			}
		}

		public bool ItsRadioOnFlag
		{
			get
			{
				return this.radioOnFlag;
			}
			set
			{
				this.radioOnFlag = value;
			}
		}

		public BaseAdapterInfo(string name)
		{
			this.name = name;
			this.ItsRadioOnFlag = true;
		}
	}
}
