/*
 * Five colour values, numbered zero to four in declaration order.
 */
using UnityEngine;

public enum HelperType {
	Green,
	Blue,
	Red,
	Orange,
	Yellow
}
