/*
 * A property bag where each named string property reads and writes the data dictionary under its
 * own name, so the typed properties and SetProperty/GetProperty share one store. SetProperty adds
 * or overwrites a key, and a key never set reads as null.
 */
using System;
using System.Collections.Generic;

namespace BrateLix.LocalData
{
	public class ItemBase
	{
		protected Dictionary<string, object> data;
		public string Type
		{
			get
			{
				// The string cast throws InvalidCastException if SetProperty stored a non-string
				// value under this key.
				return (string)this.GetProperty("Type");
			}
			set
			{
				this.SetProperty("Type", value);
			}
		}
		public string Name
		{
			get
			{
				return (string)this.GetProperty("Name");
			}
			set
			{
				this.SetProperty("Name", value);
			}
		}
		public string Price
		{
			get
			{
				return (string)this.GetProperty("Price");
			}
			set
			{
				this.SetProperty("Price", value);
			}
		}
		public string Memo
		{
			get
			{
				return (string)this.GetProperty("Memo");
			}
			set
			{
				this.SetProperty("Memo", value);
			}
		}
		public string TextureName
		{
			get
			{
				return (string)this.GetProperty("TextureName");
			}
			set
			{
				this.SetProperty("TextureName", value);
			}
		}
		public ItemBase()
		{
			this.data = new Dictionary<string, object>();
		}
		public void SetProperty(string key, object value)
		{
			if (this.data.ContainsKey(key))
			{
				this.data[key] = value;
			}
			else
			{
				this.data.Add(key, value);
			}
		}
		public object GetProperty(string key)
		{
			if (this.data.ContainsKey(key))
			{
				return this.data[key];
			}
			return null;
		}
	}
}
