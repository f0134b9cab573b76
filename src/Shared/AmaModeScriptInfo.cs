/*
 * Holds the narration lines of one stage, each tagged with a sequence number, kept in the order
 * they were first requested.
 */
using System.Collections.Generic;

namespace Shared
{
	public class AmaModeScriptInfo
	{
		public class Narration
		{
			public string message;
			readonly int sequence;

			public Narration(int _seq)
			{
				this.sequence = _seq;
			}

			public int Sequence
			{
				get
				{
					return this.sequence;
				}
			}
		}
		readonly byte stage_no;

		public List<Narration> narrations = new List<Narration>();

		public AmaModeScriptInfo(byte _stage_no)
		{
			this.stage_no = _stage_no;
		}

		public Narration NewNarration(int _seqence)
		{
			// A sequence already in the list returns its existing entry, so duplicate rows share
			// one Narration and the last message written wins. The search walks the whole list.
			int _findIdx = this.narrations.FindIndex((Narration rhs) => rhs.Sequence == _seqence);
			if (_findIdx != -1)
			{
				return this.narrations[_findIdx];
			}

			Narration _newNarration = new Narration(_seqence);
			this.narrations.Add(_newNarration);
			return _newNarration;
		}
	}
}
