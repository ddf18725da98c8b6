/*
 * Stores named values in ten separate dictionaries, one per scalar type and one per list type,
 * each created on its first Create call. Create methods add a key with Dictionary.Add, so
 * repeating a key within one type throws ArgumentException, while the same key may exist under
 * different types. Get methods index directly: a missing key throws KeyNotFoundException, and a
 * Get before any Create of that type throws NullReferenceException because the dictionary is still
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateField : MonoBehaviour {

	/// <summary>
	/// Each dictionary stays null until its Create method runs for the first time.
	/// </summary>
	Dictionary<string, int> m_ipublic;
	Dictionary<string, float> m_fpublic;
	Dictionary<string, double> m_dpublic;
	Dictionary<string, bool> m_bpublic;
	Dictionary<string, string> m_spublic;

	/// <summary>
	/// List values are stored by reference, so changes made through a returned list show up in
	/// later Get calls.
	/// </summary>
	Dictionary<string, List<int>> m_iListPublic;
	Dictionary<string, List<float>> m_fListPublic;
	Dictionary<string, List<double>> m_dListPublic;
	Dictionary<string, List<bool>> m_bListPublic;
	Dictionary<string, List<string>> m_sListPublic;

	//int
	public void CreateInt(string key, int value=0){
		// Dictionaryが未生成だった場合に生成
		if(m_ipublic == null)
		{
			m_ipublic = new Dictionary<string, int>();
			// The first key is added right after creation, so the two branches differ only in
			// allocating the dictionary.
			m_ipublic.Add(key, value);
		}
		else{
			m_ipublic.Add(key, value);
		}

	}

	/// <summary>
	/// Returns the stored value, never a default, so the key must have been created first.
	/// </summary>
	public int GetInt(string key){
		return m_ipublic[key];

	}

	// float
	public void CreateFloat(string key, float value=0){
		// Dictionaryが未生成だった場合に生成
		if(m_fpublic == null)
		{
			// Float, double and bool follow the same create-then-Add pattern as CreateInt.
			m_fpublic = new Dictionary<string, float>();
			m_fpublic.Add(key, value);
		}
		else{
			m_fpublic.Add(key, value);
		}
	}

	public float GetFloat(string key){
		return m_fpublic[key];
	}


	// double
	public void CreateDouble(string key, double value=0){
		// Dictionaryが未生成だった場合に生成
		if(m_dpublic == null)
		{
			m_dpublic = new Dictionary<string, double>();
			m_dpublic.Add(key, value);
		}
		else{
			m_dpublic.Add(key, value);
		}
	}

	public double GetDouble(string key){
		return m_dpublic[key];
	}
		

	// bool
	public void CreateBool(string key, bool value = false){
		// Dictionaryが未生成だった場合に生成
		if(m_bpublic == null)
		{
			m_bpublic = new Dictionary<string, bool>();
			m_bpublic.Add(key, value);
		}
		else{
			m_bpublic.Add(key, value);
		}
	}

	public bool GetBool(string key){
		return m_bpublic[key];
	}


	// string
	public void CreateString(string key, string value=""){
		// The default value is the empty string; an explicit null is stored as given.
		if(m_spublic == null)
		{
			m_spublic = new Dictionary<string, string>();
			m_spublic.Add(key, value);
		}
		else{
			m_spublic.Add(key, value);
		}
	}

	public string GetString(string key){
		return m_spublic[key];
	}



	// int型のList
	public void CreateIntList(string key, List<int> value = null){
		// Dictionaryが未生成だった場合に生成
		if(m_iListPublic == null)
		{
			m_iListPublic = new Dictionary<string, List<int>>();
			// Valueの指定がなかった場合は空のインスタンスを生成
			if(value == null){
				// A null value is replaced by a new empty list, so GetIntList never returns null
				// for a created key.
				m_iListPublic.Add(key, new List<int>());
			}
			else{
				// A given list is kept itself, not copied, so the caller and this store share it.
				m_iListPublic.Add(key, value);
			}

		}
		else{
			// Valueの指定がなかった場合は空のインスタンスを生成
			if(value == null){
				m_iListPublic.Add(key, new List<int>());
			}
			else{
				m_iListPublic.Add(key, value);
			}

		}
	}

	public List<int> GetIntList(string key){
		return m_iListPublic[key];
	}

	// float型のList
	public void CreateFloatList(string key, List<float> value=null){
		// Dictionaryが未生成だった場合に生成
		if(m_fListPublic == null)
		{
			m_fListPublic = new Dictionary<string, List<float>>();
			// Valueの指定がなかった場合は空のインスタンスを生成
			if(value == null){
				m_fListPublic.Add(key, new List<float>());
			}
			else{
				m_fListPublic.Add(key, value);
			}
		}
		else{
			// Valueの指定がなかった場合は空のインスタンスを生成
			if(value == null){
				m_fListPublic.Add(key, new List<float>());
			}
			else{
				m_fListPublic.Add(key, value);
			}
		}
	}

	public List<float> GetFloatList(string key){
		return m_fListPublic[key];
	}


	// double型のList
	public void CreateDoubleList(string key, List<double> value = null){
		// Dictionaryが未生成だった場合に生成
		if(m_dListPublic == null)
		{
			m_dListPublic = new Dictionary<string, List<double>>();
			// Valueの指定がなかった場合は空のインスタンスを生成
			if(value == null){
				m_dListPublic.Add(key, new List<double>());
			}
			else{
				m_dListPublic.Add(key, value);
			}

		}
		else{
			// Valueの指定がなかった場合は空のインスタンスを生成
			if(value == null){
				m_dListPublic.Add(key, new List<double>());
			}
			else{
				m_dListPublic.Add(key, value);
			}

		}
	}

	public List<double> GetDoubleList(string key){
		return m_dListPublic[key];
	}

	// bool型のList
	public void CreateBoolList(string key, List<bool> value = null){
		// Dictionaryが未生成だった場合に生成
		if(m_bListPublic == null)
		{
			m_bListPublic = new Dictionary<string, List<bool>>();
			// Valueの指定がなかった場合は空のインスタンスを生成
			if(value == null){
				m_bListPublic.Add(key, new List<bool>());
			}
			else{
				m_bListPublic.Add(key, value);
			}
		}
		else{
			// Valueの指定がなかった場合は空のインスタンスを生成
			if(value == null){
				m_bListPublic.Add(key, new List<bool>());
			}
			else{
				m_bListPublic.Add(key, value);
			}
		}
		}

	public List<bool> GetBoolList(string key){
			return m_bListPublic[key];
		}

	// string型のList
	public void CreateStringList(string key, List<string> value = null){
		// Dictionaryが未生成だった場合に生成
		if(m_sListPublic == null)
		{
			m_sListPublic = new Dictionary<string, List<string>>();
			// Valueの指定がなかった場合は空のインスタンスを生成
			if(value == null){
				m_sListPublic.Add(key, new List<string>());
			}
			else{
				m_sListPublic.Add(key, value);
			}

		}
		else{
			// Valueの指定がなかった場合は空のインスタンスを生成
			if(value == null){
				m_sListPublic.Add(key, new List<string>());
			}
			else{
				m_sListPublic.Add(key, value);
			}

		}

	}

	/// <summary>
	/// Same lookup rules as the other Get methods: an unknown key or a never-created dictionary
	/// throws.
	/// </summary>
	public List<string> GetStringList(string key){
		return m_sListPublic[key];
	}

}
