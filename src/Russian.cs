using UnityEngine;

/// <summary>
/// Russian.
/// 
/// Russian is a scriptable object that you can reference from your other scripts.  
/// 
/// Russian.cs sets you up with an array of RussianData, which is just a class made up of three strings; Domain, Key and Value.
/// 
/// </summary>
[System.Serializable]
public class Russian : ScriptableObject
{
	[HideInInspector,SerializeField]
	public string SheetName = string.Empty;
	[HideInInspector,SerializeField]
	public string WorksheetName = string.Empty;
	public RussianData[] dataArray;
	
	void OnEnable()
	{
		// OnEnable swaps a null array for an empty one, so readers can loop over dataArray without
		// a null check.
		if(dataArray == null)
		{
			dataArray = new RussianData[0];
		}
	}
}

[System.Serializable]
public class RussianData
{
	[SerializeField]
	private string domain;
	[SerializeField]
	private string key;
	[SerializeField]
	private string value;

	public string Domain
	{
		get
		{
			return domain;
		}
		set
		{
			domain = value;
		}
	}


	public string Key
	{
		get
		{
			return key;
		}
		set
		{
			key = value;
		}
	}


	public string Value
	{
		get
		{
			return value;
		}
		set
		{
			// "this." is required here because the setter's implicit parameter is also named
			// value.
			this.value = value;
		}
	}
}
