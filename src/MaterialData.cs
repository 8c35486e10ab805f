using System.Collections.Generic;

/// <summary>
/// Record of the material counts saved to the backend; property names are the keys read back in
/// jParseManager.dataLoadSuccess.
/// </summary>
public class MaterialData
{
	public string UserData_Name{
		get; set;
	}

	/// <summary>
	/// Entry i holds the count of material index i+1.
	/// </summary>
	public IList<int> MaterialCountList{
		get; set;
	}

	public string UserID{
		get; set;
	}
}
