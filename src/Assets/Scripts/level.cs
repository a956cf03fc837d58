/*
 * Base class whose shared blockList subclasses fill and return.
 */
using System.Collections.Generic;
using UnityEngine;

public class level
{
	public List<block> blockList = new List<block>();
}
