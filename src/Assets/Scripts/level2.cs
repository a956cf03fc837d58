/*
 * Holds four fixed patterns of ten blocks each and serves random combinations of them. Init must
 * run once first to build the patterns. GetRandomList then clears the inherited blockList and
 * appends one, two or three independently chosen patterns, depending on num. The same list object
 * is returned on every call, and it holds references to the pattern blocks rather than copies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class level2 : level
{

	/// <summary>
	/// These start empty and Init replaces them; GetRandomList reads ten entries from each, so it
	/// needs Init to have run.
	/// </summary>
	List<block> blockList1 = new List<block> ();
	List<block> blockList2 = new List<block> ();
	List<block> blockList3 = new List<block> ();
	List<block> blockList4 = new List<block> ();

	public void Init() {
		blockList1 = new List<block> ();
		blockList2 = new List<block> ();
		blockList3 = new List<block> ();
		blockList4 = new List<block> ();

		// Exactly ten blocks per pattern, matching the ten Init calls below and the loops of ten
		// in GetRandomList.
		for (int i = 0; i < 10; i++) {
			block b1 = new block ();
			blockList1.Add (b1);
			block b2 = new block ();
			blockList2.Add (b2);
			block b3 = new block ();
			blockList3.Add (b3);
			block b4 = new block ();
			blockList4.Add (b4);
		}
			
		blockList1 [0].Init (8, -2, 0);
		blockList1 [1].Init (6, 2, 0);
		blockList1 [2].Init (5, -1, 0);
		blockList1 [3].Init (7, 2, 0);
		blockList1 [4].Init (3, -1, 0);
		blockList1 [5].Init (2, 2, 0);
		blockList1 [6].Init (1, -1, 0);
		blockList1 [7].Init (6, 2, 0);
		blockList1 [8].Init (7, -1, 0);
		blockList1 [9].Init (9, 2, 0);

		blockList2 [0].Init (4, 2, 0);
		blockList2 [1].Init (7, 0, 0);
		blockList2 [2].Init (2, -2, 0);
		blockList2 [3].Init (1, -4, 0);
		blockList2 [4].Init (11, 0, 0);
		blockList2 [5].Init (7, 0, 0);
		blockList2 [6].Init (11, 0, 0);
		blockList2 [7].Init (1, 2, 0);
		blockList2 [8].Init (6, 4, 0);
		blockList2 [9].Init (0, 1, 0);

		blockList3 [0].Init (0, 0, 0);
		blockList3 [1].Init (8, 0, 0);
		blockList3 [2].Init (9, -1, 0);
		blockList3 [3].Init (6, -4, 0);
		blockList3 [4].Init (4, 2, 0);
		blockList3 [5].Init (7, 0, 0);
		blockList3 [6].Init (2, 0, 0);
		blockList3 [7].Init (1, 2, 0);
		blockList3 [8].Init (4, 4, 0);
		blockList3 [9].Init (10, 1, 0);

		blockList4 [0].Init (7, 2, 0);
		blockList4 [1].Init (8, 2, 0);
		blockList4 [2].Init (6, 2, 0);
		blockList4 [3].Init (10, -2, 1);
		blockList4 [4].Init (5, 1, 0);
		blockList4 [5].Init (7, 0, 0);
		blockList4 [6].Init (3, -2, 0);
		blockList4 [7].Init (2, -4, 0);
		blockList4 [8].Init (1, 0, -1);
		blockList4 [9].Init (0, 0, 0);
	}

	public List<block> GetRandomList(int num) {
		// Clearing the shared field also empties any list returned by an earlier call, since it is
		// the same object.
		blockList.Clear ();
		// The integer overload excludes the maximum, so r is 1 to 4, and 4 takes the else branch.
		int r = UnityEngine.Random.Range (1, 5);
		if (r == 1) {
			for (int i = 0; i < 10; i++) {
				blockList.Add (blockList1[i]);
			}
		} else if (r == 2) {
			for (int i = 0; i < 10; i++) {
				blockList.Add (blockList2[i]);
			}
		} else if (r == 3) {
			for (int i = 0; i < 10; i++) {
				blockList.Add (blockList3[i]);
			}
		} else {
			for (int i = 0; i < 10; i++) {
				blockList.Add (blockList4[i]);
			}
		}
		// A num of 2 or 3 adds a second pattern; for example, num 3 yields 30 entries, while num 4
		// or more yields only 20.
		if (num > 1) {
			// Picked independently of r, so the same pattern can be appended twice, repeating the
			// same block objects.
			int r1 = UnityEngine.Random.Range (1, 5);
			if (r1 == 1) {
				for (int i = 0; i < 10; i++) {
					blockList.Add (blockList1[i]);
				}
			} else if (r1 == 2) {
				for (int i = 0; i < 10; i++) {
					blockList.Add (blockList2[i]);
				}
			} else if (r1 == 3) {
				for (int i = 0; i < 10; i++) {
					blockList.Add (blockList3[i]);
				}
			} else {
				for (int i = 0; i < 10; i++) {
					blockList.Add (blockList4[i]);
				}
			}
		}

		if (num == 3) {
			int r2 = UnityEngine.Random.Range (1, 5);
			if (r2 == 1) {
				for (int i = 0; i < 10; i++) {
					blockList.Add (blockList1[i]);
				}
			} else if (r2 == 2) {
				for (int i = 0; i < 10; i++) {
					blockList.Add (blockList2[i]);
				}
			} else if (r2 == 3) {
				for (int i = 0; i < 10; i++) {
					blockList.Add (blockList3[i]);
				}
			} else {
				for (int i = 0; i < 10; i++) {
					blockList.Add (blockList4[i]);
				}
			}
		}

		// This is the inherited field itself, not a new list.
		return blockList;
	}
}
