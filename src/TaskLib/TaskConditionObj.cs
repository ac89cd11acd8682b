/*
 * Keeps named counters as longs, loaded from a dictionary and handed back for saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TaskLib{
	
	public class TaskConditionObj : ISaveAble {
		/// <summary>
		/// Missing names read as 0, so counters need no setup.
		/// </summary>
		private Dictionary<string, long> _data = new Dictionary<string, long>();
		
		public long quantity
		{
			get { return getData("quantity"); }
			set { setData("quantity", value); }
		}
	
		/// <summary>
		/// initialize from clientData file
		/// </summary>
		/// <param name="dataObj"></param>
		public void init(object dataObj) {
			// Earlier values are always discarded; non-dictionary input leaves the set empty.
			// Values go through Convert.ToInt64, so "12" becomes 12 and a non-numeric string
			// throws.
			_data.Clear();
			if (dataObj != null && dataObj is IDictionary) {
				IDictionary da = dataObj as IDictionary;
				foreach (DictionaryEntry de in da) {
					string name = Convert.ToString(de.Key);
					_data[name] = Convert.ToInt64(de.Value);
				}
			}
		}

		public long getData(string name) {
			if (_data.ContainsKey(name)) {
				return _data[name];
			} else {
				return 0L;
			}
		}

		public long increaseData(string name) {
			return increaseData(name, 1L);
		}

		/// <summary>
		/// Example: with "kill" absent, increaseData("kill", 5) stores and returns 5, and a second
		/// call returns 10.
		/// </summary>
		public long increaseData(string name, long n) {
			n = getData(name) + n;
			setData(name, n);
			return n;
		}
		
		public void setData(string name, long num) {
			_data[name] = num;
		}

		/// <summary>
		/// Returns the live dictionary, not a copy, so later changes show in it.
		/// </summary>
		public object getSaveData() {
			return _data;
		}
	}
}
