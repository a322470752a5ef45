// Stand-in for the game's XML data layer (namespace XMLData) and its hidden-string lookup A.NB.PP.
using System.Collections.Generic;

namespace XMLData {
	public interface IDataItem {
	}

	public interface IXMLData {
		List<IDataItem> GetDisplayValues(bool _recursive = true);
	}

	public class DataItem<T> : IDataItem {
		public T Value;

		public DataItem(T _value) {
			Value = _value;
		}
	}

	public class Range<T> {
		public bool hasMin, hasMax;
		public T min, max;

		public Range(bool _hasMin, T _min, bool _hasMax, T _max) {
			hasMin = _hasMin;
			min = _min;
			hasMax = _hasMax;
			max = _max;
		}
	}
}

namespace A {
	public static class NB {
		// The game decodes its hidden strings here; the stand-in decodes nothing and gives the id itself as a distinct key.
		public static string PP(int _id) => _id.ToString();
	}
}
