/*
 * Holds one highlight: a TypeSelect and the cell coordinates it covers. Clone copies each
 * coordinate through PVector2.Clone into a new list.
 */
using System.Collections.Generic;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.lt.view
{
	public class LTSelect
	{	
		public TypeSelect type;
		public List<PVector2> select;

		public LTSelect()
		{
			select = new List<PVector2>();
		}

		public LTSelect Clone()
		{
			LTSelect _result = new LTSelect();
			_result.type = type;

			for(int i = 0; i < select.Count; i++)
			{
				_result.select.Add(select[i].Clone());
			}

			return _result;
		}
	}	
}
