/*
 * Loads roulette entries from a tab-separated file into a dictionary keyed by sequence and draws
 * one at random, weighted by its probability. OnReload parses into a separate dictionary and
 * publishes it through ApplyTable only after every row succeeds, so a failed reload leaves the
 * previous entries in use. Each entry can then transform a base number with its operator and
 * operand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Globalization;

namespace Shared
{
	public class RouletteItem
	{
		public int seq;				// 출석룰렛 시퀀스

		public string opcode;		// 연산될 연산 기호
		public int operand;			// 연산에 사용될 숫자

		public float probability;	// 확률

		public string text
		{
			get
			{
				return string.Format("{0} {1}", opcode, operand);
			}
		}

		/// <summary>
		/// With base 5, "+ 10" gives 15; with base 10, "x 3" gives 30. An unrecognized operator
		/// returns baseValue unchanged, and "%" with operand 0 throws DivideByZeroException.
		/// </summary>
		public int ApplyOpCode(int baseValue)
		{
			int value = baseValue;

			switch (opcode)
			{
				case "+":
					value = baseValue + operand;
					break;
				case "-":
					value = baseValue - operand;
					break;
				case "x":
					value = baseValue * operand;
					break;
				case "%":
					value = baseValue % operand;
					break;
			}

			return value;
		}
	}

	public class AttendanceRouletteTable : ThreadSafeSingleton<AttendanceRouletteTable>, IScriptTable
	{
		private static Dictionary<int, RouletteItem> m_rouletteDic = new Dictionary<int, RouletteItem>();
		protected bool initialized;
		protected IScriptContext scriptContext;

		private readonly string[] sourceName = new string[]
		{
			"AttendanceRoulette.txt"
		};

		public string LastError { get; set; }

		public string ClassName
		{
			get { return GetType().ToString(); }
		}
		public string[] SourceName
		{
			get { return sourceName; }
		}

		public bool IsInitialized()
		{
			return initialized;
		}

		public IScriptContext GetContext()
		{
			return scriptContext;
		}

		public void SetContext(IScriptContext context)
		{
			scriptContext = context;
		}

		public void ApplyTable()
		{
			lock (m_rouletteDic)
			{
				// Only the reference changes here. OnReload always starts a fresh staging
				// dictionary, so the published one is not refilled afterwards.
				m_rouletteDic = m_rouletteDicMock;
			}
		}

		private static Dictionary<int, RouletteItem> m_rouletteDicMock = new Dictionary<int, RouletteItem>();
		public bool OnReload()
		{
			initialized = false;
			m_rouletteDicMock = new Dictionary<int, RouletteItem>();
			string[] scriptBufs = null;
			if (!GetContext().LoadFile(sourceName, out scriptBufs))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			string[] delimiter = { "\r\n", "\n" };
			string[] rows = scriptBufs[0].Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
			int i = 0;
			try
			{
				for (i = 0; i < rows.Length; ++i)
				{
					string[] columns = rows[i].Split('\t');

					// Only rows whose first column is DATAROW are read, in the order sequence,
					// operator, operand, probability. Probability is parsed with the invariant
					// culture, so a dot is the decimal separator. A repeated sequence keeps its
					// first row.
					if (!columns[0].Equals("DATAROW"))
						continue;

					int columnIndex = 1;
					RouletteItem item = new RouletteItem();
					item.seq = int.Parse(columns[columnIndex++]);
					item.opcode = columns[columnIndex++];
					item.operand = int.Parse(columns[columnIndex++]);
					item.probability = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);

					if (!m_rouletteDicMock.ContainsKey(item.seq))
						m_rouletteDicMock.Add(item.seq, item);
				}
			}
			catch (Exception e)
			{
				// i + 1 is the one-based position among non-empty rows, because empty lines were
				// removed before counting.
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, (i + 1));
				return false;
			}

			initialized = true;

			ApplyTable();

			return true;
		}

		public RouletteItem PickRandomByProbability()
		{
			List<RouletteItem> _candori = m_rouletteDic.Values.ToList();

			float prob_sum_candidate = 0.0f;
			for (int i = 0; i < _candori.Count; ++i)
			{
				prob_sum_candidate += _candori[i].probability;
			}

			_candori.ForEach(
				(RouletteItem elem) => 
				{
					// Rescales every probability so the total is 100: p + p/sum*(100 - sum) equals
					// p*100/sum, so 20 and 30 become 40 and 60. The list holds the table's own
					// items, so the new values are written back into them, and once the total is
					// 100 later calls leave the values as they are.
					elem.probability = elem.probability + (elem.probability / prob_sum_candidate) * (100.0f - prob_sum_candidate);
				}
			);

			// Probabilities are scaled by 1000, so a total of 100 spans 0 to 100000. With 40 and
			// 60, the first item covers 0 to 40000 and the second 40000 to 100000; a value on a
			// boundary goes to the earlier item.
			int _rand = new ThreadSafeRandom().Next(0, 100000);

			float _probability_sum = 0.0f;
			foreach (RouletteItem _item in _candori)
			{
				if (_probability_sum <= _rand && _rand <= _probability_sum + _item.probability * 1000.0f)
				{
					return _item;
				}

				_probability_sum += _item.probability * 1000.0f;
			}
			// If no range matched, the entry with sequence 0 is returned. This throws
			// KeyNotFoundException when that entry is absent, as with an empty table.
			return m_rouletteDic[0];
		}
		
		public RouletteItem GetInfo(int seq)
		{

			RouletteItem item = null;
			// An unknown sequence gives null.
			if (m_rouletteDic.TryGetValue(seq, out item))
			{
				return item;
			}

			return null;

		}

	}
}
