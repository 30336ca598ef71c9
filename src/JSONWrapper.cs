/*
 * Wraps a JSON object decoded by MiniJSON and reads typed values out of it by key. Every getter
 * first checks that the wrapped dictionary exists and holds the key. The ref-style Get overloads
 * return whether the read worked, and the GetX helpers layer defaults over them. Nested objects
 * come back as new wrappers, which is how objects implementing IJSONEntity fill themselves in
 * through PopulateFromJSON.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class JSONWrapper {

	/// <summary>
	/// Decoded object, or null when the input was not an object; every getter checks it first
	/// through IsValid.
	/// </summary>
	public IDictionary data;

	public JSONWrapper() : this("{}") {}

	public JSONWrapper(IDictionary json) {
		data = json;
	}
	
	/// <summary>
	/// Throws InvalidCastException if the text decodes to something other than an object, such as a
	/// top-level array.
	/// </summary>
	public JSONWrapper(string json) {
		data = (IDictionary)Json.Deserialize(json);
	}
	
	public bool IsValid() {
		return data != null;
	}
	
	/// <summary>
	/// Parses the value's text form, so both a JSON true and the string "True" are accepted. On
	/// failure TryParse also overwrites target with false.
	/// </summary>
	public bool Get(string name, ref bool target) {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		return bool.TryParse(data[name].ToString(), out target);
	}
	
	/// <summary>
	/// Matching against member names is case-sensitive, so "red" does not select Red and the
	/// default comes back instead.
	/// </summary>
	public T GetEnum<T>(string name, T defaultVal) {
		string val = GetString(name, defaultVal.ToString());
		foreach (var value in Enum.GetValues(typeof(T))) {
			if (value.ToString() == val) {
				return (T)System.Enum.Parse(typeof(T), value.ToString());
			}
		}
		return defaultVal;
	}
	
	public bool GetBool(string name, bool defaultVal) {
		bool val = defaultVal;
		if ( !this.Get(name, ref val) ) {
			// A failed TryParse has already overwritten val with its zero value, so the default
			// must be put back here.
			val = defaultVal;
		}
		return val;
	}
	
	public bool Get(string name, ref string target) {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		// A JSON null still counts as found: target becomes null and GetString returns null, not
		// its default.
		target = data[name] == null ? null : data[name].ToString();
		return true;
	}
	
	public string GetString(string name, string defaultVal) {
		string val = defaultVal;
		if ( !this.Get(name, ref val) ) {
			val = defaultVal;
		}
		return val;
	}
	
	/// <summary>
	/// Values outside the int range fail to parse. So does decimal text such as 1.5: TryParse sets
	/// target to 0 and returns false, and GetInt then returns its default.
	/// </summary>
	public bool Get(string name, ref int target) {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		return int.TryParse(data[name].ToString(), out target);
	}
	
	public int GetInt(string name, int defaultVal) {
		int val = defaultVal;
		if ( !this.Get(name, ref val) ) {
			val = defaultVal;
		}
		return val;
	}
	
	public bool Get(string name, ref long target) {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		return long.TryParse(data[name].ToString(), out target);
	}
	
	public long GetLong(string name, long defaultVal) {
		long val = defaultVal;
		if ( !this.Get(name, ref val) ) {
			val = defaultVal;
		}
		return val;
	}
	
	public bool Get(string name, ref float target) {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		return float.TryParse(data[name].ToString(), out target);
	}
	
	public float GetFloat(string name, float defaultVal) {
		float val = defaultVal;
		if ( !this.Get(name, ref val) ) {
			val = defaultVal;
		}
		return val;
	}
	
	public bool Get(string name, ref List<JSONWrapper> target) {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		// Throws if the value is not an array. A non-object element becomes a wrapper whose
		// IsValid is false.
		List<object> objects = (List<object>)data[name];
		target = new List<JSONWrapper>();
		for (int i=0; i<objects.Count; i++) {
			target.Add( new JSONWrapper( objects[i] as IDictionary ) );
		}
		return true;
	}
	
	public bool Get(string name, ref List<string> target) {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		List<object> objects = (List<object>)data[name];
		target = new List<string>();
		for (int i=0; i<objects.Count; i++) {
			// Elements that are not strings throw InvalidCastException here.
			target.Add( (string) objects[i] );
		}
		return true;
	}
	
	public bool Get(string name, ref List<int> target) {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		List<object> objects = (List<object>)data[name];
		target = new List<int>();
		for (int i=0; i<objects.Count; i++) {
			// Unlike the single-value getters, this uses Parse, so any non-integer element throws
			// instead of returning false.
			target.Add( int.Parse(objects[i].ToString()) );
		}
		return true;
	}
	
	public bool Get(string name, ref List<float> target) {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		List<object> objects = (List<object>)data[name];
		target = new List<float>();
		for (int i=0; i<objects.Count; i++) {
			target.Add( float.Parse(objects[i].ToString()) );
		}
		return true;
	}
	
	public bool Get(string name, ref JSONWrapper target) {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		// A JSON null gives a wrapper with null data rather than a false result.
		target = new JSONWrapper((IDictionary)data[name]);
		return true;
	}
	
	/// <summary>
	/// Expects a JSON object, not an array. It collects the object's values, ignoring keys, each
	/// converted to T with Convert.ChangeType.
	/// </summary>
	public bool GetList<T>(string name, ref List<T> target) {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		IDictionary dictionary = (IDictionary)data[name];
		
		target = new List<T>();
		foreach (var item in dictionary.Values) {
			target.Add( (T)Convert.ChangeType(item, typeof(T)));
		}
		return true;
	}

	public bool Get<T>(string name, ref T target) where T: IJSONEntity, new() {
		JSONWrapper value = null;
		if(target == null) {
			// A null target is replaced with a new T even when the key turns out to be missing.
			target = default(T) != null ? (T)default(T) : new T();
		}
		if (Get(name, ref value)) {
			target.PopulateFromJSON(value);
			return true;
		}
		return false;
	}

	public bool Get<T>(string name, ref List<T> target) where T: IJSONEntity, new() {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		
		// The list read below replaces any list passed in, and each element becomes a fresh T
		// populated from its own wrapper.
		List<JSONWrapper> objects = new List<JSONWrapper>();
		target = new List<T>();
		if (Get(name, ref objects)) {
			for (int i = 0; i < objects.Count; i++) {
				T targ = default(T) != null ? (T)default(T) : new T();
				targ.PopulateFromJSON( objects[i] );
				target.Add( targ );
			}			
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns null when the key is missing. Otherwise it returns an array of runtime type t whose
	/// entries are created with t's parameterless constructor.
	/// </summary>
	public IJSONEntity[] Get(string name, Type t) {
		if (!IsValid() || !data.Contains(name)) {
			return null;
		}
		
		List<JSONWrapper> list = new List<JSONWrapper>();
		
		if (Get(name, ref list)) {
			int count = list.Count;
			IJSONEntity[] target = Array.CreateInstance(t, count) as IJSONEntity[];
			for (int i = 0; i < count; i++) {
				target[i] = Activator.CreateInstance(t) as IJSONEntity;
				target[i].PopulateFromJSON( list[i] );
			}
			return target;
		}
		return null;
	}
	
	public bool Get(string name, ref IJSONEntity[] target) {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		
		List<JSONWrapper> list = new List<JSONWrapper>();
		
		if (Get(name, ref list)) {
			int count = list.Count;
			// Fills existing entries in place, and only when the JSON array has exactly
			// target.Length items. Any other count returns false and leaves target untouched.
			if (count == target.Length) {
				for (int i = 0; i < count; i++) {
					target[i].PopulateFromJSON( list[i] );
				}
				return true;
			}
			return false;
		}
		return false;
	}
	
	/// <summary>
	/// Populates entries already present in target, in list order, and creates none.
	/// </summary>
	public bool Get<T>(string name, ref T[] target) where T: IJSONEntity, new() {
		if (!IsValid() || !data.Contains(name)) {
			return false;
		}
		
		List<JSONWrapper> list = new List<JSONWrapper>();
		
		if (Get(name, ref list)) {
			for (int i = 0; i < list.Count; i++) {
				T targ = target[i];
				targ.PopulateFromJSON( list[i] );
			}
			return true;
		}
		return false;
	}

	public override string ToString() {
		return Json.Serialize(data);
	}
	
	/// <summary>
	/// Serializes a single string, producing a quoted and escaped JSON string literal.
	/// </summary>
	public static string JSONEncode(string target) {
		return Json.Serialize(target);
	}
}
