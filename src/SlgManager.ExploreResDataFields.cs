public partial class SlgManager
{
	#region Army
	public partial class ExploreResData
	{
		/// <summary>
		/// Both fields default to zero until assigned, as C# class fields do.
		/// </summary>
		public float time;
		public int hcNum;
	}

	#endregion
}
