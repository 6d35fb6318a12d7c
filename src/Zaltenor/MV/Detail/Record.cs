/*
 * Holds one string of report data, read and written through Data.
 */
namespace Zaltenor.MV.Detail
{
	public class Record
	{
		private string data;

		public Record (string data)
		{
			this.data = data;
		}

		public string Data { 
			get { return data; }
			set { data = value;}
		}
	}
}
