namespace PPMAdv.Data.Basic
{
	/// <summary>
	/// One record of a data file: a deleted flag (0 live, 1 deleted), the record ID, the payload
	/// length and the payload itself.
	/// </summary>
	public class DataFileRecord
	{
		public byte byteDeletedFlag;
		public int intRecordID;
		public short intRecordLength;
		public byte[] byteRecord;
	}
}
