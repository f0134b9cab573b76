/*
 * Plain data holder for a tour's live state; the constructor zeroes the numbers and sets both
 * times to DateTime.MinValue.
 */
using System;

namespace Shared
{
	public class TourLiveInfo
	{
		public int tour_index;
		public DateTime open_time;
		public DateTime close_time;
		public int is_open;
		public int current_participant;
		public int my_rank;
		public int is_pay;

		public TourLiveInfo ()
		{
			tour_index = 0;
			open_time = new DateTime ();
			close_time = new DateTime ();
			is_open = 0;
			current_participant = 0;
			my_rank = 0;
			is_pay = 0;
		}
	}
}
