/*
 * Holds one club index with a byte list of socket numbers and an int list of jewel indices.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeepingClubSocketInfo
{
	public int					club_index;
	public List<byte> 			socket_num = new List<byte>();
	public List<int>			jewel_index = new List<int>();
}
