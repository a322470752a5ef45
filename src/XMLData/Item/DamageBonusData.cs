/*
 * Holds twelve damage-bonus values, each a DataItem<float> in its own field, read or replaced
 * through a matching get/set property with no checks. It implements IXMLData but offers no display
 * values, and a nested static Parser builds, once, a lookup of twelve named ranges that all share
 * the same bounds.
 */
namespace XMLData.Item
{
	using System;
	using System.Collections.Generic;

	public class DamageBonusData : IXMLData
	{
		/// <summary>
		/// Like the eleven fields below, this starts null; the property setter stores whatever it
		/// is given, null included.
		/// </summary>
		private DataItem<float> head;

		private DataItem<float> glass;

		private DataItem<float> stone;

		private DataItem<float> cloth;

		private DataItem<float> concrete;

		private DataItem<float> boulder;

		private DataItem<float> metal;

		private DataItem<float> wood;

		private DataItem<float> earth;

		private DataItem<float> snow;

		private DataItem<float> plants;

		private DataItem<float> leaves;

		public DataItem<float> Head
		{
			get
			{
				return this.head;
			}
			set
			{
				this.head = value;
			}
		}

		public DataItem<float> Glass
		{
			get
			{
				return this.glass;
			}
			set
			{
				this.glass = value;
			}
		}

		public DataItem<float> Stone
		{
			get
			{
				return this.stone;
			}
			set
			{
				this.stone = value;
			}
		}

		public DataItem<float> Cloth
		{
			get
			{
				return this.cloth;
			}
			set
			{
				this.cloth = value;
			}
		}

		public DataItem<float> Concrete
		{
			get
			{
				return this.concrete;
			}
			set
			{
				this.concrete = value;
			}
		}

		public DataItem<float> Boulder
		{
			get
			{
				return this.boulder;
			}
			set
			{
				this.boulder = value;
			}
		}

		public DataItem<float> Metal
		{
			get
			{
				return this.metal;
			}
			set
			{
				this.metal = value;
			}
		}

		public DataItem<float> Wood
		{
			get
			{
				return this.wood;
			}
			set
			{
				this.wood = value;
			}
		}

		public DataItem<float> Earth
		{
			get
			{
				return this.earth;
			}
			set
			{
				this.earth = value;
			}
		}

		public DataItem<float> Snow
		{
			get
			{
				return this.snow;
			}
			set
			{
				this.snow = value;
			}
		}

		public DataItem<float> Plants
		{
			get
			{
				return this.plants;
			}
			set
			{
				this.plants = value;
			}
		}

		public DataItem<float> Leaves
		{
			get
			{
				return this.leaves;
			}
			set
			{
				this.leaves = value;
			}
		}

		/// <summary>
		/// Ignores _recursive and returns a new empty list on every call, so callers get none of
		/// the twelve values and may change the list freely.
		/// </summary>
		public List<IDataItem> GetDisplayValues(bool _recursive = true)
		{
			List<IDataItem> list = new List<IDataItem>();
			return list;
		}

		public static class Parser
		{
			private static Dictionary<string, Range<int>> ranges;

			private static Dictionary<string, int> lengths;

			/// <summary>
			/// Runs once, before Parser is first used; since Dictionary.Add throws on a duplicate
			/// key, two A.NB.PP calls returning the same string would make this constructor fail
			/// and leave Parser unusable.
			/// </summary>
			static Parser()
			{
				Dictionary<string, Range<int>> dictionary = new Dictionary<string, Range<int>>();
				// All twelve entries get the same Range built from 0 and 1, so the keys differ
				// only by name.
				dictionary.Add(A.NB.PP(90277), new Range<int>(true, 0, true, 1));
				dictionary.Add(A.NB.PP(333965), new Range<int>(true, 0, true, 1));
				dictionary.Add(A.NB.PP(333976), new Range<int>(true, 0, true, 1));
				dictionary.Add(A.NB.PP(333987), new Range<int>(true, 0, true, 1));
				dictionary.Add(A.NB.PP(333998), new Range<int>(true, 0, true, 1));
				dictionary.Add(A.NB.PP(334015), new Range<int>(true, 0, true, 1));
				dictionary.Add(A.NB.PP(334030), new Range<int>(true, 0, true, 1));
				dictionary.Add(A.NB.PP(334041), new Range<int>(true, 0, true, 1));
				dictionary.Add(A.NB.PP(334050), new Range<int>(true, 0, true, 1));
				dictionary.Add(A.NB.PP(312216), new Range<int>(true, 0, true, 1));
				dictionary.Add(A.NB.PP(334061), new Range<int>(true, 0, true, 1));
				dictionary.Add(A.NB.PP(334074), new Range<int>(true, 0, true, 1));
				// Assigned only after all twelve entries are added, so ranges is never seen
				// half-filled.
				DamageBonusData.Parser.ranges = dictionary;
			}
		}
	}
}
