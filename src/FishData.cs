using System.Collections.Generic;

/// <summary>
/// Record of the caught fish counts saved to the backend; property names are the keys read back in
/// jParseManager.dataLoadSuccess.
/// </summary>
public class FishData
{
	public string UserData_Name{
		get; set;
	}

	/// <summary>
	/// Entry i holds the count of fish index i+1.
	/// </summary>
	public IList<int> FishCountList{
		get; set;
	}

	public string UserID{
		get; set;
	}
}
